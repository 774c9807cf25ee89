<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.RoomSelectMore" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择房间</title>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript">
webFXTreeConfig.checkbox = true;
// 节点值为 ID_编号_上级编号_类别；点根节点全选或全不选
function checkAll() {
    var c = document.querySelectorAll('input.webfx-check'), all = false;
    for (var i = 0; i < c.length; i++) if (!c[i].checked) all = true;
    for (var i = 0; i < c.length; i++) c[i].checked = all;
}
// 勾选的房间(小区、组团、楼、单元、停车场、车区以外的节点)交给打开者的 RoomSelected(编号, 名称)，均逗号分隔
function ok() {
    var c = document.querySelectorAll('input.webfx-check:checked'), ids = [], names = [];
    for (var i = 0; i < c.length; i++) {
        var v = c[i].value.split('_');
        if (',1,2,3,4,10,11,'.indexOf(',' + v[3] + ',') >= 0) continue;
        ids.push(v[1]);
        names.push(c[i].nextSibling.textContent);
    }
    if (ids.length == 0) { alert('请选择房间！'); return; }
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.RoomSelected) target.RoomSelected(ids.join(','), names.join(','));
    window.returnValue = ids.join(',') + '|' + names.join(',');
    if (window.opener) window.close();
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
