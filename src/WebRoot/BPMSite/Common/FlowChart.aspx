<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_FlowChart" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>

<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>流程图</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<asp:HyperLink id="_lnkBack" runat="server" Text="返回" />
<div id="_dp" runat="server" style="position:relative"></div>
</form>
</body>
</html>
