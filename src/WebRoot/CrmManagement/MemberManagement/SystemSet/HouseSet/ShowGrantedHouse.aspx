<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.ShowGrantedHouse" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>已授权房产</title>
<style>body { font:13px sans-serif; }</style>
<script type="text/javascript" src="../../../../script/xtree.js"></script>
</head>
<body>
<p>已授权房产(<%= PrecinctsCount %>)</p>
<script type="text/javascript">
function listInfo(id, kind, path) { }
var tree = new WebFXTree('已授权房产');
<asp:PlaceHolder id="jsHolder" runat="server" />
document.write(tree);
</script>
</body>
</html>
