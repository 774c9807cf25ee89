<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.ChargeForSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择收费项目</title>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript">
// 点选收费项目(kind 0)或其下的收费标准(kind 1)：交给打开者的 ChargeSelected(编号, 名称, kind)
function listInfo(id, name, kind) {
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.ChargeSelected) target.ChargeSelected(String(id), name, kind);
    window.returnValue = id + '|' + name + '|' + kind;
    if (window.opener) window.close();
}
</script>
</head>
<body style="font:13px sans-serif">
<form id="paramForm" runat="server">
<script type="text/javascript">
var tree = new WebFXTree('收费项目');
<asp:PlaceHolder id="jsHolder" runat="server" />
document.write(tree);
</script>
<p><input type="button" value="关闭" onclick="window.close()" /></p>
</form>
</body>
</html>
