<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.DeptChangeList" %>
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
<div><asp:Button id="btnAdd" runat="server" Text="新增" CausesValidation="false" OnClick="btnAdd_Click" /></div>
<div><input type="button" id="btnBPM1003" runat="server" value="入职审批" /></div>
<div><input type="button" id="btnBPM1004" runat="server" value="转正审批" /></div>
<div><input type="button" id="btnBPM1005" runat="server" value="变动审批" /></div>
<div><input type="button" id="btnLog" runat="server" value="操作日志" /></div>
<div><asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" OnClick="btnBack_Click" /></div>
</form>
<div id="grid"></div>
<script type="text/javascript">
var uid=(location.search.match(/userid=(\d+)/i)||[])[1]||'';
var L = WebRoot.OfficeManagement.HumanResource.HumanInfo.DeptChangeList;
var grid = new Grid('grid', L.Grid, ['序号','姓名','类型','原部门','原岗位','原职位','原薪资级别','新部门','新岗位','新职位','新薪资级别','生效日期','备注','操作人','操作时间','操作'], 20);
function doDel(id) { if (confirm('删除？')) { var r = L.Del(id); grid.load(null, 1); } }
var lg=document.getElementById('btnLog'); if(lg) lg.onclick=function(){location='ChangeLogList.aspx?userid='+uid;};
function doLoad(u){location='DeptChangeAdd.aspx?userid='+u;}
function doEdit(o){location='DeptChangeEdit.aspx?id='+o.ID+'&userid='+uid;}
function doDel(id){ if(confirm('撤消这条变动？')){ L.Del(id); grid.load(null,1);} }
grid.load(uid, 1);
</script>
</body>
</html>
