<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.PropertyReport.SalesContractPaidReportView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>合同收款统计</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="ReportViewerControl1" runat="server" />
</form>
</body>
</html>
