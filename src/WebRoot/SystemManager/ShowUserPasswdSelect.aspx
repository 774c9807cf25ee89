<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.ShowUserPasswdSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改密码</title>
<style>body { margin:0; } iframe { border:0; width:100%; height:360px; }</style>
<script type="text/javascript">
// 修改密码页保存或取消后关闭本对话框；在主界面框架中打开时不能关闭，只提示结果
window.close = function () {
    document.getElementById('done').innerHTML = window.returnValue ? '密码已修改。' : '';
    if (window.returnValue) document.getElementById('pwd').style.display = 'none';
};
</script>
</head>
<body>
<div id="done"></div>
<iframe id="pwd" src="../publicInfo/OfficeManagement/ShowSelect/UserPasswdSelect.aspx?msg=<%= HttpUtility.UrlEncode(msg ?? "") %>"></iframe>
</body>
</html>
