<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.SystemManager.system.UserQueryList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>操作员</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<style>#grid a { margin-right:6px; } #roleBox { display:none; position:absolute; top:40px; left:30%; background:#fff; border:1px solid #888; padding:10px; }</style>
</head>
<body>
<form id="FlowListFrom" runat="server">
<input type="hidden" id="IPAddress" runat="server" />
姓名：<asp:TextBox id="userName" runat="server" Width="90" />
帐号：<asp:TextBox id="Account" runat="server" Width="90" />
状态：<asp:DropDownList id="userStatus" runat="server" />
角色：<asp:DropDownList id="RoleID" runat="server" />
<input type="button" id="btnQuery" value="查询" runat="server" onclick="search()" />
<input type="button" id="btnAdd" value="新增员工" runat="server" visible="false" onclick="doAdd()" />
<input type="button" id="btnAttend" value="加入本部门" runat="server" onclick="doAttend()" />
<input type="button" id="btnSetDepartment" value="部门人员权限" runat="server" onclick="doSetDepartment()" />
</form>
<div id="grid"></div>
<div id="roleBox"><b>角色</b><div id="roleList"></div><input type="button" value="确定" onclick="saveRole()" /> <input type="button" value="取消" onclick="hide('roleBox')" /></div>
<script type="text/javascript">
var P = WebRoot.SystemManager.system.UserQueryList;
var opUserID = '<%= Session["UserID"] %>';
var deptId = (/[?&]departmentid=([^&]*)/i.exec(location.search) || [])[1] || '';
var grid = new Grid('grid', P.Grid, ['序号', '姓名', '帐号', '部门', '状态', '角色', '操作'], 20);
function $(id) { return document.getElementById(id); }
function hide(id) { $(id).style.display = 'none'; }
function val(id) { return $(id) ? $(id).value.replace(/[§∝]/g, '') : ''; }
function say(res) { if (res.error) alert(res.error.Message); else alert(unescape(res.value)); grid.load(null, null); }
function firstOption(id, text, value) { var o = new Option(text, value); $(id).add(o, 0); }
firstOption('RoleID', '全部', ''); $('RoleID').selectedIndex = 0;
firstOption('userStatus', '全部', '');
$('userStatus').value = '1';
function search() {
    grid.load('@DepartmentID∝' + deptId + '§@UserName∝' + val('userName') + '§@Account∝' + val('Account')
        + '§@UserStatus∝' + val('userStatus') + '§@RoleID∝' + val('RoleID') + '§', 1);
}
function doEdit(id) { location = '../../OfficeManagement/SystemManager/system/UserEdit.aspx?id=' + id + '&departmentid=' + deptId; }
function doAdd() { location = '../../OfficeManagement/HumanResource/HumanInfo/UserAdd0.aspx'; }
function doSetDepartment() { location = '../../OfficeManagement/SystemManager/system/DepartmentUserPower.aspx?DepartmentID=' + deptId; }
function doDel(id) { if (confirm('彻底删除该员工？')) say(P.Del(id)); }
function doMove(uid) { if (confirm('从本部门范围内移除该员工？')) { var r = P.Move(uid, deptId || 0); alert(unescape(r.value) > 0 ? '已移除' : '移除失败'); grid.load(null, null); } }
function doResetPass(uid) { if (confirm('把该员工的登录密码重置为 123456？')) say(P.ResetPass(uid, opUserID)); }
function doResetSalaryPass(uid) {
    if (!confirm('清除该员工的工资密码？')) return;
    var rc = eval(unescape(P.ResetSalaryPass(uid, opUserID, $('IPAddress').value).value));
    alert(rc.Code > 0 ? '已清除' : '操作失败：' + rc.Summary);
}
function doUser(uid) { if (confirm('把该操作员转为新进员工？')) say(P.doUser(uid)); }
function goUserHouse(uid) { location = '../../CrmManagement/MemberManagement/SystemSet/HousePopedomSet.aspx?UserID=' + uid; }
function doUserDep(uid) { alert('管理单元：本系统没有该页面'); }
// 加入本部门：选择人员后加入当前部门的人员范围
function doAttend() {
    if (!deptId) { alert('请先在左侧选择部门'); return; }
    window.setSelectedUsers = function (ids, names) {
        var r = P.Attend(ids.replace(/,$/, ''), deptId);
        alert(unescape(r.value) > 0 ? '已加入：' + names.replace(/,$/, '') : '加入失败'); grid.load(null, null);
    };
    window.open('../../publicInfo/OfficeManagement/ShowSelect/ShowUserSelect.aspx', 'userSelect', 'width=620,height=460');
}
var roleUser = 0, roleName = '';
function doRole(uid, name) {
    roleUser = uid; roleName = name;
    var mine = eval(unescape(P.GetUserRole(uid).value)), has = {}, html = [];
    for (var i = 0; i < mine.length; i++) has[mine[i].RoleID] = 1;
    var opts = $('RoleID').options;
    for (var k = 0; k < opts.length; k++) if (opts[k].value)
        html.push('<label><input type="checkbox" value="' + opts[k].value + '"' + (has[opts[k].value] ? ' checked' : '') + ' />' + opts[k].text.replace(/&/g, '&amp;').replace(/</g, '&lt;') + '</label><br />');
    $('roleList').innerHTML = html.join('');
    $('roleBox').style.display = 'block';
}
function saveRole() {
    var ids = [], boxes = $('roleList').getElementsByTagName('input');
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
    var x = new XMLHttpRequest();
    x.open('GET', 'UserQueryList.aspx?CallFunc=SetUserRole&UID=' + roleUser + '&RoleIDs=' + ids.join(',') + '&RoleName=' + encodeURIComponent(escape(roleName)), false);
    x.send(null);
    var rc = eval(unescape(x.responseText));
    alert(rc.Code > 0 ? '角色已保存' : '保存失败：' + rc.Summary);
    hide('roleBox'); grid.load(null, null);
}
search();
</script>
</body>
</html>
