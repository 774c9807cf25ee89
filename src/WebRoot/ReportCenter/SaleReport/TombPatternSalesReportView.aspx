<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.SaleReport.TombPatternSalesReportView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>墓型销售统计表</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="rvcTombSalesDetail" runat="server" ReportPath="ReportCenter/SaleReport/TombPatternSalesReport.rdlc" />
</form>
</body>
</html>
