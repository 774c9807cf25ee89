<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.RoleSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择角色</title>
<script type="text/javascript">
// 在两个列表间移动角色；确定时把选中的角色编号和名称(逗号分隔)交给打开本窗口的页面的 selectRoleBack(ids, names)
function move(from, to) {
    var a = document.getElementById(from), b = document.getElementById(to);
    for (var i = a.options.length - 1; i >= 0; i--)
        if (a.options[i].selected) b.appendChild(a.options[i]);
}
function ok() {
    var l = document.getElementById('ListBox2'), ids = [], names = [];
    for (var i = 0; i < l.options.length; i++) { ids.push(l.options[i].value); names.push(l.options[i].text); }
    var o = top.opener || (top != window ? top : null);
    top.returnValue = ids.join(',') + '|' + names.join(',');
    if (o && o.selectRoleBack) o.selectRoleBack(ids.join(','), names.join(','));
    top.close();
}
</script>
</head>
<body>
<form id="House_Block_Index" runat="server">
<table><tr>
<td>可选角色<br /><asp:ListBox id="ListBox1" runat="server" SelectionMode="Multiple" Rows="18" ondblclick="move('ListBox1','ListBox2')" /></td>
<td><input type="button" value="&gt;" onclick="move('ListBox1','ListBox2')" /><br /><input type="button" value="&lt;" onclick="move('ListBox2','ListBox1')" /></td>
<td>已选角色<br /><asp:ListBox id="ListBox2" runat="server" SelectionMode="Multiple" Rows="18" ondblclick="move('ListBox2','ListBox1')" /></td>
</tr></table>
<input type="button" value="确定" onclick="ok()" /> <input type="button" value="取消" onclick="top.close()" />
</form>
</body>
</html>
