<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.RoutinelyManager.Document.ReceiveList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>收文</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } a.BTN { margin-right:8px; } #grid a { margin-right:6px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<div><asp:Label id="Label1" runat="server" Text="类别：" /><%= ClassSearch %></div>
<asp:Label id="Label2" runat="server" Text="标题" /> <input type="text" id="qTitle" />
<asp:Label id="Label3" runat="server" Text="发送日期" /> <asp:TextBox id="BeginDate" runat="server" Width="90" />
<asp:Label id="Label4" runat="server" Text="至" /> <asp:TextBox id="EndDate" runat="server" Width="90" />
<input type="button" value="查询" onclick="search()" />
<input type="button" value="删除选中" onclick="doDelSelected()" /> <input type="button" value="全部删除" onclick="doDelAll()" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var L = WebRoot.OfficeManagement.RoutinelyManager.Document.ReceiveList, classId = 0;
var grid = new Grid('grid', L.Grid, ['', '阅读', '标题', '类别', '发文单位', '发件人', '发送时间', '操作'], 20);
function val(id) { return document.getElementById(id).value.replace(/[§∝]/g, ''); }
function condition() {
    return '@ClassID∝' + classId + '§@Title∝' + val('qTitle') + '§@BeginDate∝' + val('BeginDate') + '§@EndDate∝' + val('EndDate') + '§';
}
function search() { grid.load(condition(), 1); }
function ClassSearch(id) { classId = id; search(); }
var back = 'window.location=\'ReceiveList.aspx\';';
function doRead(id) { window.location = 'DocumentView.aspx?ID=' + id; }
function doComment(id) { window.location = 'DocumentComment.aspx?CID=' + id + '&URL=' + encodeURIComponent(back); }
function doReadLog(id) { window.location = 'DocumentReadLog.aspx?CID=' + id + '&DataTable=Office_Document&URL=' + encodeURIComponent(back); }
function done(res) { alert(!res.error && String(res.value) == '100' ? '删除成功！' : '删除失败！'); grid.load(null, 1); }
function doDelSelected() {
    var ids = [], boxes = document.getElementsByName('CID');
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
    if (!ids.length) { alert('请选择公文！'); return; }
    if (confirm('确定删除选中的公文？')) done(L.Del(ids.join(',')));
}
function doDelAll() { if (confirm('确定删除查询到的全部公文？')) done(L.DelAll(condition())); }
search();
</script>
</body>
</html>
