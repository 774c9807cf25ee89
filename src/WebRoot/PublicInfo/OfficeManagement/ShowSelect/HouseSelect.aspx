<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.HouseSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择房产</title>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript">
// 点选房产：ReturnInfo 取 "编号|全称|小区编号|小区名称"，交给打开者的 HouseSelected(编号, 全称, 类别, 小区编号, 小区名称)
function listInfo(id, resKind, ancestorId) {
    var res = WebRoot.publicInfo.OfficeManagement.ShowSelect.HouseSelect.ReturnInfo(String(id), ancestorId || '');
    if (res.error) { alert(res.error.Message); return; }
    var info = unescape(res.value), v = info.split('|');
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.HouseSelected) target.HouseSelected(v[0], v[1], String(resKind), v[2], v[3]);
    window.returnValue = info;
    if (window.opener) window.close();
}
</script>
</head>
<body style="font:13px sans-serif">
<form id="paramForm" runat="server">
<script type="text/javascript">
var tree = new WebFXTree('房产');
<asp:PlaceHolder id="jsHolder" runat="server" />
document.write(tree);
</script>
<p><input type="button" value="关闭" onclick="window.close()" /></p>
</form>
</body>
</html>
