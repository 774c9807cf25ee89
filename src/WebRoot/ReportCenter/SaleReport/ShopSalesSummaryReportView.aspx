<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.ReportCenter.SaleReport.TombSalesSummaryReportView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>门店销售汇总表</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="rvcTombSalesDetail" runat="server" ReportPath="ReportCenter/SaleReport/ShopSalesSummaryReport.rdlc" />
</form>
</body>
</html>
