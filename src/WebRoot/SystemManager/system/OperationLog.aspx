<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.SystemManager.system.OperationLog" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>操作日志</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
</head>
<body>
<form id="FlowListFrom" runat="server">
用户：<asp:TextBox id="txtUserID" runat="server" /><input type="hidden" id="hidUserID" runat="server" /> <input type="button" value="选择" onclick="selectUser()" />
类型：<asp:DropDownList id="TypeID" runat="server"><asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="0">登录/退出</asp:ListItem></asp:DropDownList>
日期：<asp:TextBox id="beginDate" runat="server" Width="90" /> 至 <asp:TextBox id="endDate" runat="server" Width="90" />
<input type="button" id="btnSearch" value="查询" runat="server" onclick="search()" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var grid = new Grid('grid', WebRoot.SystemManager.system.OperationLog.Grid, ['序号', '用户', '操作', 'IP', '时间'], 20);
function val(id) { return document.getElementById(id).value.replace(/§/g, ''); }
function search() {
    var c = '';
    if (val('txtUserID')) c += 'B_UserName_S_like_' + val('txtUserID') + '§';
    if (val('TypeID')) c += 'A_TypeID_I_=_' + val('TypeID') + '§';
    if (val('beginDate')) c += 'A_OperatorDate_D_>=_' + val('beginDate') + '§';
    if (val('endDate')) c += 'A_OperatorDate_D_<=_' + val('endDate') + '§';
    grid.load(c, 1);
}
// 从人员选择(UserSelectMoreAll)中取第一个人员的姓名作查询条件
function selectUser() {
    window.setSelectedUsers = function (ids, names) { document.getElementById('hidUserID').value = ids.split(',')[0]; document.getElementById('txtUserID').value = names.split(',')[0]; search(); };
    window.open('../../publicInfo/OfficeManagement/ShowSelect/UserSelectMoreAll.aspx', 'userSelect', 'width=820,height=520');
}
search();
</script>
</body>
</html>
