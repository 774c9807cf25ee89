<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.RoutinelyManager.Document.SendList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>已发公文</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } a.BTN { margin-right:8px; } #grid a { margin-right:6px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<div>类别：<%= ClassSearch %></div>
<asp:Label id="Label2" runat="server" Text="标题" /> <input type="text" id="qTitle" />
日期 <asp:TextBox id="BeginDate" runat="server" Width="90" /> 至 <asp:TextBox id="EndDate" runat="server" Width="90" />
<input type="button" value="查询" onclick="search()" />
<input type="button" value="删除选中" onclick="doDelSelected()" /> <input type="button" value="全部删除" onclick="doDelAll()" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var L = WebRoot.OfficeManagement.RoutinelyManager.Document.SendList, classId = 0;
var grid = new Grid('grid', L.Grid, ['', '序号', '标题', '类别', '日期', '操作'], 20);
function val(id) { return document.getElementById(id).value.replace(/[§_]/g, ''); }
function condition() {
    var c = '';
    if (val('qTitle')) c += 'A_Title_S_like_' + val('qTitle') + '§';
    if (classId > 0) c += 'A_ClassID_I_=_' + classId + '§';
    if (val('BeginDate')) c += 'A_CreateDate_D_>=_' + val('BeginDate') + '§';
    if (val('EndDate')) c += 'A_CreateDate_D_<=_' + val('EndDate') + '§';
    return c;
}
function search() { grid.load(condition(), 1); }
function ClassSearch(id) { classId = id; search(); }
var back = 'window.location=\'SendList.aspx\';';
function doEdit(id) { window.location = 'DocumentEdit.aspx?ID=' + id; }
function doComment(id) { window.location = 'DocumentComment.aspx?CID=' + id + '&URL=' + encodeURIComponent(back); }
function doReadLog(id) { window.location = 'DocumentReadLogAll.aspx?CID=' + id + '&DataTable=Office_Document&URL=' + encodeURIComponent(back); }
function done(res) { alert(!res.error && res.value == '100' ? '删除成功！' : '删除失败！'); grid.load(null, 1); }
function doDel(id) { if (confirm('确定删除？')) done(L.Delete(String(id))); }
function doDelSelected() {
    var ids = [], boxes = document.getElementsByName('CID');
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
    if (!ids.length) { alert('请选择公文！'); return; }
    if (confirm('确定删除选中的公文？')) done(L.Delete(ids.join(',')));
}
function doDelAll() { if (confirm('确定删除查询到的全部公文？')) done(L.DelAll(condition())); }
search();
</script>
</body>
</html>
