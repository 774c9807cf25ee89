<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.SaleReport.TombSalesRankReportView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>销售排名表</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="rvcTombSalesRank" runat="server" ReportPath="ReportCenter/SaleReport/TombSalesRankReport.rdlc" />
</form>
</body>
</html>
