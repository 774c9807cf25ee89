<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.StudyLesson" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>课程学习记录</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
</head>
<body>
<form id="myForm" runat="server">
员工 <input type="text" id="userName" /> <input type="button" value="查询" onclick="search()" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="history.back()" /> <a href="StudyClass.aspx">班级学习记录</a>
</form>
<div id="grid"></div>
<script type="text/javascript">
var userId = (location.search.match(/[?&]userid=(\d+)/i) || [])[1];
var grid = new Grid('grid', WebRoot.OfficeManagement.HumanResource.HumanInfo.StudyLesson.Grid, ['序号', '员工', '课程', '分类', '学时', '学习时长', '完成时间', '状态', '成绩'], 20);
function search() {
    var c = userId ? 'A_UserID_I_=_' + userId + '§' : '', n = document.getElementById('userName').value.replace(/[§_]/g, '');
    if (n) c += 'U_UserName_S_like_' + n + '§';
    grid.load(c, 1);
}
search();
</script>
</body>
</html>
