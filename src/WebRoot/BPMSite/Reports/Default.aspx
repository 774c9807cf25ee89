<%@ Page Language="C#" AutoEventWireup="true" Inherits="Reports_Default" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Src="~/BPMSite/Controls/ReportView.ascx" TagPrefix="uc" TagName="ReportView" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>报表</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<uc:PageHeader id="PageHeader" runat="server" />
<table style="width:100%"><tr>
<td valign="top" style="width:200px"><uc:ReportView id="ReportView" runat="server" /></td>
<td valign="top"><iframe name="_reportBody" style="width:100%;height:600px;border:0"></iframe></td>
</tr></table>
</form>
</body>
</html>
