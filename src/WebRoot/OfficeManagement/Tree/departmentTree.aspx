<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.script.OfficeManagement.Tree.departmentTree" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>部门</title>
<script type="text/javascript" src="<%= IPATH %>/script/xtree.js"></script>
<script type="text/javascript">
function listInfo(id) { if (parent.listInfo) parent.listInfo(id); }
</script>
</head>
<body style="font:13px sans-serif">
<a href="javascript:listInfo('')">新增部门</a>
<asp:PlaceHolder id="jsPc" runat="server" />
</body>
</html>
