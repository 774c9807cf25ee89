<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.DepartmentSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择部门</title>
<script type="text/javascript" src="../../../script/SelectReturn.js"></script>
<script type="text/javascript">
function move(from, to) {
    var a = document.getElementById(from), b = document.getElementById(to);
    for (var i = a.options.length - 1; i >= 0; i--)
        if (a.options[i].selected) b.appendChild(a.options[i]);
}
function ok() {
    var o = document.getElementById('ListBox2').options, ids = [], names = [];
    for (var i = 0; i < o.length; i++) { ids.push(o[i].value); names.push(o[i].text); }
    DepartmentReturn(ids.join(','), names.join(','));
}
</script>
</head>
<body style="font:13px sans-serif">
<form id="House_Block_Index" runat="server">
<table><tr>
<td>全部部门<br /><asp:ListBox id="ListBox1" runat="server" SelectionMode="Multiple" Rows="15" Width="180" ondblclick="move('ListBox1','ListBox2')" /></td>
<td><input type="button" value="&gt;&gt;" onclick="move('ListBox1','ListBox2')" /><br /><input type="button" value="&lt;&lt;" onclick="move('ListBox2','ListBox1')" /></td>
<td>已选部门<br /><asp:ListBox id="ListBox2" runat="server" SelectionMode="Multiple" Rows="15" Width="180" ondblclick="move('ListBox2','ListBox1')" /></td>
</tr></table>
<input type="button" value="确定" onclick="ok()" /> <input type="button" value="关闭" onclick="window.close()" />
</form>
</body>
</html>
