<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.PropertyReport.CashDailyReportView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>现金日报表</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="ReportViewerControl1" runat="server" />
</form>
</body>
</html>
