<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.Houset.HouseTree" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>房产树</title>
<style>body { font:13px sans-serif; }</style>
<script type="text/javascript" src="../../../../script/xtree.js"></script>
</head>
<body>
<script type="text/javascript">
// 选中节点：右侧显示该节点可做的操作
function listInfo(id, kind, path) { parent.ResultFrame.location = '../../../../CRM/HouseSet/HouseResult.aspx?HouseID=' + id; }
var tree = new WebFXTree('房产', 'javascript:listInfo(0)');
<asp:PlaceHolder id="jsHolder" runat="server" />
document.write(tree);
tree.expand();
</script>
</body>
</html>
