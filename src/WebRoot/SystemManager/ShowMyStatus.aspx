<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.ShowMyStatus" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的状态</title>
<style>body { margin:0; } iframe { border:0; width:100%; height:200px; }</style>
<script type="text/javascript">
// 状态页保存或关闭后关闭本对话框；在主界面框架中打开时不能关闭，只提示已完成
window.close = function () { document.getElementById('done').innerHTML = '已完成。'; };
</script>
</head>
<body>
<div id="done"></div>
<iframe src="../publicInfo/OfficeManagement/ShowSelect/Mystatus.aspx"></iframe>
</body>
</html>
