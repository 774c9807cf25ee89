<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.Tree.MaterialClassTree" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>物料分类</title>
<script type="text/javascript" src="../../script/xtree.js"></script>
<script type="text/javascript">
// 点击结点时由所在框架页处理
function itemAction(item) { if (parent != window && parent.itemAction) parent.itemAction(item); }
</script>
</head>
<body style="font:13px sans-serif">
<asp:PlaceHolder id="jsPc" runat="server" />
</body>
</html>
