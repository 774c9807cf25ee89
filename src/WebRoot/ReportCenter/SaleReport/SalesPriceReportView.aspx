<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.SaleReport.SalesPriceReportView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>销售价格统计表</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="rvcSalesPrice" runat="server" ReportPath="ReportCenter/SaleReport/SalesPriceReport.rdlc" />
</form>
</body>
</html>
