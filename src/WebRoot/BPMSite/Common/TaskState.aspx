<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_TaskState" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>

<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>任务状态</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<asp:Label id="_labCaption" runat="server" /> <asp:HyperLink id="_lnkFlowChart" runat="server" />
<h4>等待处理</h4><asp:Table id="_table1" runat="server" />
<h4>已处理</h4><asp:Table id="_table2" runat="server" />
</form>
</body>
</html>
