<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.DepartmentTreeCheckbox" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择部门</title>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript" src="../../../script/SelectReturn.js"></script>
<script type="text/javascript">
webFXTreeConfig.checkbox = true;
// 勾选框的值为 DepartmentID_部门编号_上级编号_层次
function checks() { return document.querySelectorAll('input.webfx-check'); }
function checkAll() {
    var c = checks(), all = true;
    for (var i = 0; i < c.length; i++) if (!c[i].checked) all = false;
    for (var j = 0; j < c.length; j++) c[j].checked = !all;
}
function ok() {
    var c = checks(), ids = [], names = [];
    for (var i = 0; i < c.length; i++)
        if (c[i].checked) { ids.push(c[i].value.split('_')[1]); names.push(c[i].nextSibling.textContent); }
    DepartmentReturn(ids.join(','), names.join(','));
}
</script>
</head>
<body style="font:13px sans-serif">
<form id="paramForm" runat="server">
<asp:PlaceHolder id="jsPc" runat="server" />
<p><input type="button" value="确定" onclick="ok()" /> <input type="button" value="关闭" onclick="window.close()" /></p>
</form>
</body>
</html>
