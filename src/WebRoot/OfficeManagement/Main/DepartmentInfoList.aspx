<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.Main.DepartmentInfoList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>部门信息</title>
<style>body { font:13px sans-serif; margin:2px; } td { padding:2px 4px; } .D { color:#888; margin-left:6px; } .B { font-weight:bold; } .LI span.L { color:#888; margin-right:6px; }</style>
<script type="text/javascript">
function doView(id) { }
</script>
</head>
<body>
<form id="Form1" runat="server"><h4><asp:PlaceHolder id="Title" runat="server" /></h4><b>本月部门计划</b><asp:PlaceHolder id="DepartmentPlanPc" runat="server" /><asp:PlaceHolder id="jsPc" runat="server" /></form>
</body>
</html>
