<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.HouseTree" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择房产</title>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript">
// 点选房产：交给打开者的 HouseSelected(编号, 名称, 类别)
function listInfo(id, resKind) {
    var node = webFXTreeHandler.selected, name = node ? node.text : '';
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.HouseSelected) target.HouseSelected(String(id), name, String(resKind));
    window.returnValue = id + '|' + name;
    if (window.opener) window.close();
}
</script>
</head>
<body style="font:13px sans-serif">
<script type="text/javascript">
var tree = new WebFXTree('房产');
<asp:PlaceHolder id="jsHolder" runat="server" />
document.write(tree);
</script>
<p><input type="button" value="关闭" onclick="window.close()" /></p>
</body>
</html>
