<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.CodeRoleSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择编码规则</title>
<script type="text/javascript">
var Rolefix = '<%= HttpUtility.JavaScriptStringEncode(Rolefix) %>';
// 确定时把选中的规则值和名称交给打开本窗口的页面的 selectCodeRoleBack(value, name, Rolefix)
function ok() {
    var l = document.getElementById('lstCodeRole');
    if (l.selectedIndex < 0) { alert('请选择编码规则！'); return; }
    var v = l.options[l.selectedIndex].value, t = l.options[l.selectedIndex].text;
    var o = top.opener || (top != window ? top : null);
    top.returnValue = v;
    if (o && o.selectCodeRoleBack) o.selectCodeRoleBack(v, t, Rolefix);
    top.close();
}
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:ListBox id="lstCodeRole" runat="server" Rows="15" ondblclick="ok()" /><br />
<input type="button" value="确定" onclick="ok()" /> <input type="button" value="取消" onclick="top.close()" />
</form>
</body>
</html>
