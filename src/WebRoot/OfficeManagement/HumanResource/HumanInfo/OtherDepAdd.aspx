<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.OtherDepAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>任职部门</title>
<script src="../../../script/DepartmentLookup.js"></script>
<script>
function q(n) { return (location.search.match(new RegExp('[?&]' + n + '=(\\d+)', 'i')) || [])[1] || ''; }
function save() {
    var dep = document.getElementById('hidDepartmentID').value;
    if (!dep) { alert('请选择部门！'); return; }
    var s = 'UserID∝' + q('UserID') + '§DepartmentID∝' + dep + '§BusinessID∝' + document.getElementById('BusinessID').value + (q('ID') ? '§ID∝' + q('ID') : '');
    var r = WebRoot.OfficeManagement.HumanResource.HumanInfo.OtherDepAdd.Save(s).value;
    if (parseInt(r) >= 0) { alert('保存成功!'); if (window.opener && window.opener.otherDep) window.opener.otherDep(); window.close(); }
    else alert('保存失败!');
}
window.onload = function () { DepartmentLookup('txtDepartmentName', 'hidDepartmentID'); };
</script>
</head>
<body>
<form id="myForm" runat="server">
<table>
<tr><td>部门</td><td><input type="text" id="txtDepartmentName" runat="server" size="40" /><input type="hidden" id="hidDepartmentID" runat="server" /></td></tr>
<tr><td>职位</td><td><asp:DropDownList id="BusinessID" runat="server" /></td></tr>
</table>
<input type="button" id="btnSave" runat="server" value="保存" onclick="save()" />
<input type="button" id="btnClose" runat="server" value="关闭" onclick="window.close()" />
</form>
</body>
</html>
