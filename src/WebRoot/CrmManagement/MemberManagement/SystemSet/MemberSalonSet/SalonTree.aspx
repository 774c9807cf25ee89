<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.SalonTree" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会所树</title>
<style>body { font:13px sans-serif; }</style>
<script type="text/javascript" src="../../../../script/xtree.js"></script>
</head>
<body>
<script type="text/javascript">
// 选中会所：右侧显示可做的操作
function listInfo(id) { parent.result_fr.location = 'SalonResult.aspx?SelfID=' + id; }
var tree = new WebFXTree('会所', 'javascript:listInfo(0)');
<asp:PlaceHolder id="jsHolder" runat="server" />
document.write(tree);
tree.expand();
</script>
</body>
</html>
