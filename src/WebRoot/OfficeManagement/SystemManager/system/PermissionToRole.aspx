<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.SystemManager.system.PermissionToRole" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>角色菜单权限</title>
<style>
body { font:13px sans-serif; }
.PageControl, .Control { margin-left:24px; }
.PageClass { margin:4px 0 4px 24px; }
.ControlClass { margin-left:24px; }
</style>
<script type="text/javascript">
// 菜单勾选：下级菜单及其读取权限跟随；勾选时同时勾上各级上级菜单
function check_all(box, layer) {
    var menus = document.querySelectorAll('input[onclick^="check_all"]'), i, l, start = -1;
    for (i = 0; i < menus.length; i++) if (menus[i] == box) { start = i; break; }
    for (i = start + 1; i < menus.length && parseInt(menus[i].value, 10) > layer; i++) {
        menus[i].checked = box.checked;
        setRights(menus[i].id, box.checked);
    }
    setRights(box.id, box.checked);
    if (box.checked)
        for (i = start - 1, l = layer; i >= 0 && l > 0; i--)
            if (parseInt(menus[i].value, 10) < l) { menus[i].checked = true; l = parseInt(menus[i].value, 10); }
}
function setRights(menuId, on) {
    var keys = on ? ['r'] : ['r', 'm', 'a', 'd', 'p'];
    for (var k = 0; k < keys.length; k++) {
        var c = document.getElementById(menuId + keys[k]);
        if (c) c.checked = on;
    }
}
// 读取与菜单同步：去掉读取即去掉该菜单的权限，勾选读取或其他权限即勾上菜单(没有读取的权限不起作用)
document.addEventListener('click', function (e) {
    var t = e.target, menu;
    if (t.type != 'checkbox' || !/^[rmadp]$/.test(t.value) || !(menu = document.getElementById(t.id.slice(0, -1)))) return;
    if (t.value == 'r' ? menu.checked == t.checked : !t.checked) return;
    menu.checked = t.checked;
    check_all(menu, parseInt(menu.value, 10));
});
// 控件勾选：下级控件跟随
function check(box) {
    var inputs = box.parentNode.parentNode.getElementsByTagName('input');
    for (var i = 0; i < inputs.length; i++) inputs[i].checked = box.checked;
}
// 页面勾选：页面的各控件浏览/设置跟随
function CheckPageAll(box) {
    var inputs = box.parentNode.parentNode.getElementsByTagName('input');
    for (var i = 0; i < inputs.length; i++) inputs[i].checked = box.checked;
}
</script>
</head>
<body>
<form id="myform" runat="server">
<input type="hidden" id="roleID" runat="server" />
<input type="hidden" id="V_ControlsID" runat="server" />
顶级菜单：<asp:DropDownList id="MenuList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="MenuList_SelectedIndexChanged" />
<asp:Button id="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
<asp:Button id="btnBack" runat="server" Text="返回" OnClick="btnBack_Click" />
<asp:PlaceHolder id="sbPC" runat="server" />
<asp:PlaceHolder id="jsPc" runat="server" />
</form>
</body>
</html>
