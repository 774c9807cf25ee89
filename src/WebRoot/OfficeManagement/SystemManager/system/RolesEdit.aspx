<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.SystemManager.system.RolesEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>编辑角色</title>
</head>
<body>
<form id="RolesFrom" runat="server">
<input type="hidden" id="RowID" runat="server" />
<table>
<tr><td><asp:Label id="roleNameLab" runat="server" Text="角色名称" /></td>
    <td><asp:TextBox id="roleName" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator id="vrftxtroleName" runat="server" ControlToValidate="roleName" ErrorMessage="*" /></td></tr>
<tr><td><asp:Label id="descriptionLab" runat="server" Text="描述" /></td>
    <td><asp:TextBox id="description" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
<tr><td><asp:Label id="departmentIdLab" runat="server" Text="所属部门" /></td>
    <td><asp:TextBox id="txtDepartmentName" runat="server" /><asp:TextBox id="hidDepartmentID" runat="server" style="display:none" />
        <input type="button" value="查找" onclick="findDepartment()" />
        <select id="depList" style="display:none" onchange="pickDepartment(this)"></select></td></tr>
<tr><td>首页</td><td><asp:DropDownList id="ddlHomePage" runat="server" /></td></tr>
<tr><td>排序</td><td><input type="text" id="OrderID" runat="server" size="6" /></td></tr>
</table>
<input type="button" id="btnSave" runat="server" value="保存" onclick="doSave()" />
<asp:Button id="btnDelete" runat="server" Text="删除" OnClick="btnDelete_Click" OnClientClick="return confirm('确定删除该角色吗？');" />
<asp:Button id="ttnPer" runat="server" Text="菜单权限" OnClick="ttnPer_Click" />
<asp:Button id="btnSpecial" runat="server" Text="特殊权限" OnClick="btnSpecial_Click" />
<asp:Button id="btnDesk" runat="server" Text="桌面" OnClick="btnDesk_Click" />
<asp:Button id="btnRoleUser" runat="server" Text="角色员工" OnClick="btnRoleUser_Click" Visible="false" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="parent.doBack()" />
</form>
<script type="text/javascript">
function $(id) { return document.getElementById(id); }
function clean(v) { return v.replace(/[§∝№]/g, ''); }
// 按名称查找部门(DepartmentTree.List)，选中后填入部门
function findDepartment() {
    var res = WebRoot.SystemManager.system.DepartmentTree.List($('txtDepartmentName').value);
    if (res.error) { alert(res.error.Message); return; }
    var doc = new DOMParser().parseFromString(res.value, 'text/xml'), items = doc.getElementsByTagName('Item'), sel = $('depList');
    sel.options.length = 0;
    sel.options.add(new Option('-- 选择部门 --', ''));
    for (var i = 0; i < items.length; i++)
        sel.options.add(new Option(items[i].getElementsByTagName('text')[0].textContent.replace(/^\s+|\s+$/g, ''), items[i].getElementsByTagName('value')[0].textContent));
    sel.style.display = '';
}
function pickDepartment(sel) {
    if (!sel.value) return;
    $('hidDepartmentID').value = sel.value;
    $('txtDepartmentName').value = sel.options[sel.selectedIndex].text;
    sel.style.display = 'none';
}
function doSave() {
    if (!$('roleName').value.replace(/\s/g, '')) { alert('请输入角色名称！'); return; }
    var s = 'ID∝' + $('RowID').value + '§roleName∝' + clean($('roleName').value) + '§description∝' + clean($('description').value)
        + '§HomePage∝' + $('ddlHomePage').value + '§DepartmentID∝' + $('hidDepartmentID').value
        + '§OrderID∝' + clean($('OrderID').value) + '§';
    var res = WebRoot.OfficeManagement.SystemManager.system.RolesEdit.Save(s);
    var msg = res.error ? res.error.Message : res.value;
    if (msg == '100') { alert('保存成功！'); parent.doBack(); } else alert(msg);
}
</script>
</body>
</html>
