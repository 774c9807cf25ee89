<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.SystemManagement.Desk.TimeMessageList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>提醒</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="Form1" runat="server">
<asp:Label id="titleLab" runat="server" Text="内容" /> <asp:TextBox id="Title" runat="server" />
<asp:Label id="flowBeginDateLab" runat="server" Text="提醒时间" /> <asp:TextBox id="BeginDate" runat="server" Width="90" /> <asp:Label id="Label7" runat="server" Text="至" /> <asp:TextBox id="EndDate" runat="server" Width="90" />
<asp:Label id="Label5" runat="server" Text="状态" />
<asp:CheckBoxList id="IsRead" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="0" Selected="True">未读</asp:ListItem><asp:ListItem Value="1">已读</asp:ListItem></asp:CheckBoxList>
<asp:CheckBoxList id="IsWake" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" Visible="false" />
<input type="button" id="btnQuery" runat="server" value="查询" onclick="search()" />
<input type="button" id="btnDel" runat="server" value="删除选中" onclick="delSelected()" />
<input type="button" id="btnDelAll" runat="server" value="全部删除" onclick="delAll()" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var L = WebRoot.SystemManagement.Desk.TimeMessageList;
var grid = new Grid('grid', L.Grid, ['', '序号', '发送人', '内容', '提醒时间', '已提醒', '已读', '操作'], 20);
function val(id) { return document.getElementById(id).value.replace(/[§_]/g, ''); }
function condition() {
    var c = '', read = document.querySelectorAll('#IsRead input:checked');
    if (val('Title')) c += 'A_Content_S_like_' + val('Title') + '§';
    if (val('BeginDate')) c += 'A_WakeDateTime_D_>=_' + val('BeginDate') + '§';
    if (val('EndDate')) c += 'A_WakeDateTime_D_<=_' + val('EndDate') + '§';
    if (read.length == 1) c += 'A_IsRead_I_=_' + (read[0].id == 'IsRead_0' ? 0 : 1) + '§';
    return c;
}
function search() { grid.load(condition(), 1); }
function doDel(id) { if (confirm('删除这条提醒？')) { L.Del(String(id)); grid.load(null, 1); } }
function delSelected() {
    var ids = [], b = document.getElementsByName('CID');
    for (var i = 0; i < b.length; i++) if (b[i].checked) ids.push(b[i].value);
    if (ids.length && confirm('删除选中的提醒？')) { L.Del(ids.join(',')); grid.load(null, 1); }
}
function delAll() { if (confirm('删除查询到的全部提醒？')) { L.DelAll(condition()); grid.load(null, 1); } }
grid.load(location.search.indexOf('TrainingToMe') > 0 ? 'TrainingToMe' : condition(), 1);
</script>
</body>
</html>
