<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.SaleReport.CustomerSourceReportView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>客户来源统计表</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="rvcCustomerSource" runat="server" ReportPath="ReportCenter/SaleReport/CustomerSourceReport.rdlc" />
</form>
</body>
</html>
