<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.PropertyReport.CashDetailReportView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>现金汇总表</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="ReportViewerControl1" runat="server" />
</form>
</body>
</html>
