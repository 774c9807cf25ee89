<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.StudyClass" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>学习班级记录</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
</head>
<body>
<form id="myForm" runat="server">
员工 <input type="text" id="userName" /> <input type="button" value="查询" onclick="search()" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="history.back()" /> <a href="StudyLesson.aspx">课程学习记录</a>
</form>
<div id="grid"></div>
<script type="text/javascript">
var userId = (location.search.match(/[?&]userid=(\d+)/i) || [])[1];
var grid = new Grid('grid', WebRoot.OfficeManagement.HumanResource.HumanInfo.StudyClass.Grid, ['序号', '员工', '班级', '学时', '学分', '报名时间', '开班时间', '完成时间', '学习时长', '状态'], 20);
function search() {
    var c = userId ? 'A_UserID_I_=_' + userId + '§' : '', n = document.getElementById('userName').value.replace(/[§_]/g, '');
    if (n) c += 'U_UserName_S_like_' + n + '§';
    grid.load(c, 1);
}
search();
</script>
</body>
</html>
