<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.ReportCenter.SaleReport.TombCanSaleDetailReportView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>可售墓位明细表</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="ReportViewerControl1" runat="server" />
</form>
</body>
</html>
