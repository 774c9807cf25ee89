<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.ReportCenterIndex1" %>
<html>
<head><title>报表中心</title>
<script type="text/javascript">
function linkReport(url) { location.href = url; }
</script>
</head>
<body>
<form id="myForm" runat="server">
<asp:PlaceHolder ID="jsPc" runat="server" />
</form>
</body>
</html>
