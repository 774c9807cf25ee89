<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.SystemManager.system.RolesQueryList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>角色列表</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
</head>
<body>
<form id="FlowListFrom" runat="server">
<input type="button" id="btnAdd" runat="server" value="新增角色" visible="false" onclick="doAdd()" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var departmentID = '<%= HttpUtility.JavaScriptStringEncode(ViewState["departmentID"].ToString()) %>';
var editPath = '../../OfficeManagement/SystemManager/system/';
var grid = new Grid('grid', WebRoot.SystemManager.system.RolesQueryList.Grid, ['序号', '角色名称', '部门', '创建日期', '操作'], 20);
function doAdd() { location.href = editPath + 'RolesAdd.aspx?departmentid=' + encodeURIComponent(departmentID); }
function doEdit(id, roleId) { location.href = editPath + 'RolesEdit.aspx?id=' + id + '&RoleID=' + roleId; }
function doDel(id, roleId) {
    if (!confirm('确定删除该角色吗？')) return;
    var res = WebRoot.SystemManager.system.RolesQueryList.Del(id, String(roleId));
    alert(res.error ? res.error.Message : unescape(res.value));
    grid.load(null, null);
}
grid.load(departmentID ? 'A_DepartmentID_I_=_' + departmentID + '§' : '', 1);
</script>
</body>
</html>
