<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.WakeSetup" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>提醒设置</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
</head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td><asp:Label id="toolTypeLab" runat="server" Text="提醒类型" /></td><td><asp:DropDownList id="wakeType" runat="server" />
    <asp:CompareValidator id="vcvddlWaterTypeID" runat="server" ControlToValidate="wakeType" Operator="NotEqual" ValueToCompare="" ErrorMessage="请选择提醒类型" /></td></tr>
<tr><td><asp:Label id="Label1" runat="server" Text="提醒角色" /></td><td><asp:TextBox id="rolesName" runat="server" ReadOnly="true" Columns="40" /><input type="hidden" id="rolesID" runat="server" />
    <input type="button" value="选择" onclick="selectRoles()" />
    <asp:RequiredFieldValidator id="Requiredtitle1" runat="server" ControlToValidate="rolesName" ErrorMessage="请选择角色" /></td></tr>
<tr><td>时间方式</td><td><select id="TimeType"><option value="0">提前天数</option><option value="1">本周</option><option value="2">本月</option></select></td></tr>
<tr><td><asp:Label id="Label2" runat="server" Text="提前天数" /></td><td><asp:TextBox id="beforeDays" runat="server" Columns="6" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="btnSave" runat="server" Text="增加" OnClientClick="doAdd(); return false;" CausesValidation="false" />
<asp:Button id="btnDelete" runat="server" Text="删除选中" OnClientClick="doDelChecked(); return false;" CausesValidation="false" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var W = WebRoot.OfficeManagement.SystemManager.system.WakeSetup;
var grid = new Grid('grid', W.Grid, ['选择', '序号', '提醒类型', '角色', '时间方式', '提前天数', '操作'], 20);
function $(id) { return document.getElementById(id); }
function done(res) {
    if (res.error) { alert(res.error.Message); return; }
    grid.load(null, null);
}
function doAdd() {
    if (!$('wakeType').value || $('wakeType').value == '0') { alert('请选择提醒类型'); return; }
    if (!$('rolesID').value) { alert('请选择角色'); return; }
    done(W.add($('wakeType').value, ',' + $('rolesID').value + ',', $('rolesName').value, $('TimeType').value, $('beforeDays').value));
}
function doDel(id) { if (confirm('你是否确定删除?')) done(W.Del(String(id))); }
function doDelChecked() {
    var ids = [], c = document.getElementsByName('CID');
    for (var i = 0; i < c.length; i++) if (c[i].checked) ids.push(c[i].value);
    if (!ids.length) { alert('请选择要删除的提醒设置'); return; }
    if (confirm('你是否确定删除?')) done(W.Del(ids.join(',')));
}
// 角色选择(RoleSelect)返回角色编号与名称
function selectRoles() {
    window.selectRoleBack = function (ids, names) { $('rolesID').value = ids; $('rolesName').value = names; };
    window.open('../../../publicInfo/OfficeManagement/ShowSelect/RoleSelect.aspx?RoleID=' + encodeURIComponent($('rolesID').value) + '&RoleName=' + encodeURIComponent($('rolesName').value), 'roleSelect', 'width=620,height=460');
}
grid.load('', 1);
</script>
</body>
</html>
