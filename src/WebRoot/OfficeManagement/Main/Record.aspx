<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.Main.Record" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>来电记录</title>
<style>body { font:13px sans-serif; margin:2px; } td { padding:2px 4px; } .D { color:#888; margin-left:6px; } .B { font-weight:bold; } .LI span.L { color:#888; margin-right:6px; }</style>
<script type="text/javascript">
function doEffective(id) { } function doToService(id, kind, detail) { } function doService(id, f) { }
</script>
</head>
<body>
<form id="Form1" runat="server"><table width="100%"><%= MyRecord %></table></form>
</body>
</html>
