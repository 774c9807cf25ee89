<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.SaleReport.TombSalesDetailReportView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>墓位销售汇总表</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="rvcTombSalesDetail" runat="server" ReportPath="ReportCenter/SaleReport/TombSalesDetailReport.rdlc" />
</form>
</body>
</html>
