<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.DeptChangeList2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>变动历史</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">

</form>
<div id="grid"></div>
<script type="text/javascript">
var uid=(location.search.match(/userid=(\d+)/i)||[])[1]||'';
var L = WebRoot.OfficeManagement.HumanResource.HumanInfo.DeptChangeList2;
var grid = new Grid('grid', L.Grid, ['序号','姓名','类型','原部门','原岗位','原职位','原薪资级别','新部门','新岗位','新职位','新薪资级别','生效日期','操作人','操作时间'], 20);
function doDel(id) { if (confirm('删除？')) { var r = L.Del(id); grid.load(null, 1); } }
var lg=document.getElementById('btnLog'); if(lg) lg.onclick=function(){location='ChangeLogList.aspx?userid='+uid;};

grid.load(uid, 1);
</script>
</body>
</html>
