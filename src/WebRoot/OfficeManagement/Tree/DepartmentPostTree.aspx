<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.Tree.DepartmentPostTree" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>部门</title>
<script type="text/javascript" src="<%= IPATH %>/script/xtree.js"></script>
<script type="text/javascript">
// 点击结点时由所在框架页处理
function listInfo(id) { if (parent.listInfo) parent.listInfo(id); }
function itemAction(item) { if (parent.itemAction) parent.itemAction(item); }
function checkAll() { if (parent.checkAll) parent.checkAll(); }
</script>
</head>
<body style="font:13px sans-serif">
<asp:PlaceHolder id="jsPc" runat="server" />
</body>
</html>
