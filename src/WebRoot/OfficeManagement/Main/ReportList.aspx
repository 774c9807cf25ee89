<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.Main.ReportList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>报表</title>
<style>body { font:13px sans-serif; margin:2px; } td { padding:2px 4px; } .D { color:#888; margin-left:6px; } .B { font-weight:bold; } .LI span.L { color:#888; margin-right:6px; }</style>
<script type="text/javascript">

</script>
</head>
<body>
<form id="Form1" runat="server"><asp:PlaceHolder id="jsPc" runat="server" /></form>
</body>
</html>
