<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.HouseForRentByOwner" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择出租房产</title>
<script type="text/javascript">
function CheckedOnlyOne(box) {
    var c = document.getElementsByName('ckbHouse');
    for (var i = 0; i < c.length; i++) if (c[i] != box) c[i].checked = false;
}
// 勾选的房产交给打开者的 HouseSelected(编号, 名称)
function ok() {
    var c = document.querySelector('input[name=ckbHouse]:checked');
    if (!c) { alert('请选择房产！'); return; }
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.HouseSelected) target.HouseSelected(c.id, c.getAttribute('houseName'));
    window.returnValue = c.id + '|' + c.getAttribute('houseName');
    if (window.opener) window.close();
}
</script>
</head>
<body style="font:13px sans-serif">
<form id="paramForm" runat="server">
<asp:Literal id="litHouse" runat="server" />
<p><input type="button" value="确定" onclick="ok()" /> <input type="button" value="关闭" onclick="window.close()" /></p>
</form>
</body>
</html>
