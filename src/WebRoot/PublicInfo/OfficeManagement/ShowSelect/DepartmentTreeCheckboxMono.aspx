<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.DepartmentTreeCheckboxMono" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择部门</title>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript" src="../../../script/SelectReturn.js"></script>
<script type="text/javascript">
webFXTreeConfig.checkbox = true;
// 只能勾选一个部门；fullPath 为 1 时返回从顶级部门起的全称
function checkAll() { }
function CheckedOnlyOne(box) {
    var c = document.querySelectorAll('input.webfx-check');
    for (var i = 0; i < c.length; i++) if (c[i] != box) c[i].checked = false;
}
document.addEventListener('click', function (e) { if (e.target.className == 'webfx-check' && e.target.checked) CheckedOnlyOne(e.target); });
function ok() {
    var box = document.querySelector('input.webfx-check:checked');
    if (!box) { alert('请选择部门！'); return; }
    var id = box.value.split('_')[1];
    var res = WebRoot.publicInfo.OfficeManagement.ShowSelect.DepartmentTreeCheckboxMono.GetParamValue(id);
    if (res.error) { alert(res.error.Message); return; }
    if (res.value == '1') { alert('请选择末级部门！'); return; }
    var name = box.nextSibling.textContent, full = name;
    for (var n = box.parentNode.parentNode.parentNode; n && n.className == 'webfx-tree-item'; n = n.parentNode.parentNode) {
        var a = document.getElementById(n.id + '-anchor');
        if (a && a.previousSibling && a.previousSibling.className == 'webfx-check') full = a.textContent + '->' + full;
    }
    DepartmentReturn(id, fullPath ? full : name, full);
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
