<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.SystemManager.system.DepartmentUserPower" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>部门人员权限</title>
<style>body { font:13px sans-serif; } #users { float:right; width:240px; height:400px; overflow:auto; border:1px solid #aab; margin-left:10px; }</style>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<script type="text/javascript" src="../../../script/xtree.js"></script>
</head>
<body>
<form id="Form1" runat="server">
<input type="hidden" id="DepartmentID" runat="server" />
<input type="hidden" id="Flag" runat="server" />
<div id="users"><div>点选人员加入权限范围：</div>
<script type="text/javascript">
var users = new WebFXLoadTreeItem('公司部门', '../../../publicInfo/OfficeManagement/ShowSelect/QueryDepartmentChildren.aspx?ParentID=0&Action=all&ShowUser=1', '');
document.write(users);
users.expand();
</script>
</div>
权限：<select id="FlagSelect" onchange="location = 'DepartmentUserPower.aspx?DepartmentID=' + val('DepartmentID') + '&Flag=' + this.value">
<option value="Manage">管理部门</option><option value="Show">可查看部门</option><option value="Doc">发文部门</option></select>
人员：<input type="text" id="UserName" runat="server" />
<input type="button" id="btnQuery" runat="server" value="查询" onclick="search()" />
<input type="button" id="btnDel" runat="server" value="删除选中" onclick="delChecked()" />
<input type="button" id="btnDelAll" runat="server" value="全部删除" onclick="delAll()" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="location = 'DepartmentAdd.aspx?departmentid=' + val('DepartmentID')" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var page = WebRoot.OfficeManagement.SystemManager.system.DepartmentUserPower;
var grid = new Grid('grid', page.Grid, ['选', '序号', '所在部门', '人员', '操作'], 20);
function val(id) { return document.getElementById(id).value.replace(/[§∝ζ]/g, ''); }
document.getElementById('FlagSelect').value = val('Flag');
function condition() {
    return (val('UserName') ? 'A_UserName_S_like_' + val('UserName') + '§' : '') + 'ζ' + val('DepartmentID') + 'ζ' + val('Flag');
}
function search() { grid.load(condition(), 1); }
function power(method, userIds) {
    if (!userIds) return;
    var res = method('@DepartmentID∝' + val('DepartmentID') + '§@Flag∝' + val('Flag') + '§@UserIDs∝' + userIds + '§');
    if (res.error) alert(res.error.Message);
    grid.load(null, null);
}
// 部门树中点选人员
function UserSelect(userId, fullName) { power(page.AddPower, String(userId)); }
function listInfo(id) { }
function doDel(userId) { if (confirm('确定删除？')) power(page.DelPower, String(userId)); }
function delChecked() {
    var ids = [], c = document.getElementsByName('CID');
    for (var i = 0; i < c.length; i++) if (c[i].checked) ids.push(c[i].value);
    if (ids.length == 0) { alert('请选择人员！'); return; }
    if (confirm('确定删除选中的人员？')) power(page.DelPower, ids.join(','));
}
function delAll() {
    var res = page.Grid(100000, 1, 'ζ' + val('DepartmentID') + 'ζ' + val('Flag'));
    if (res.error) { alert(res.error.Message); return; }
    var doc = new DOMParser().parseFromString(unescape(res.value), 'text/xml'), ids = [], m;
    var cells = doc.getElementsByTagName('UserID');
    for (var i = 0; i < cells.length; i++) if ((m = /value='(\d+)'/.exec(cells[i].textContent))) ids.push(m[1]);
    if (ids.length && confirm('确定删除全部 ' + ids.length + ' 人？')) power(page.DelPower, ids.join(','));
}
search();
</script>
</body>
</html>
