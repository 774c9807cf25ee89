<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserAddGuide" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>新增员工向导</title>
<style>html, body { margin:0; height:100%; } #steps a { margin-right:16px; } iframe { border:0; width:100%; height:90%; }</style>
</head>
<body>
<form id="myForm" runat="server">
<div id="steps">新增员工：
<a href="javascript:go('UserBasicInfoEdit.aspx?UserID={0}&Action=Add')">1 基本信息</a>
<a href="javascript:go('UserPerInfoEdit.aspx?userid={0}&Action=Add')">2 个人信息</a>
<a href="javascript:go('UserInfo.aspx?userid={0}', true)">3 员工档案</a>
</div>
</form>
<iframe name="step" id="step"></iframe>
<script type="text/javascript">
var userId = '<%= ViewState["UserID"] %>';
// 员工存在时才打开各步骤
function go(url, whole) {
    if (WebRoot.OfficeManagement.HumanResource.HumanInfo.UserAddGuide.CheckUserid(userId).value != '100') { alert('该员工不存在'); return; }
    url = url.replace('{0}', userId);
    if (whole) location = url; else document.getElementById('step').src = url;
}
go('UserBasicInfoEdit.aspx?UserID={0}&Action=Add');
</script>
</body>
</html>
