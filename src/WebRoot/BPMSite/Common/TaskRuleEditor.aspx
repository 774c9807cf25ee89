<%@ Page Language="C#" AutoEventWireup="true" Inherits="Forms_TaskRuleEditor" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/LeftMenuAccount.ascx" TagPrefix="uc" TagName="LeftMenuAccount" %>
<%@ Register Src="~/BPMSite/Controls/TaskRuleEditor.ascx" TagPrefix="uc" TagName="TaskRuleEditor" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>任务规则</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<uc:PageHeader id="PageHeader" runat="server" />
<table><tr><td valign="top" width="160"><uc:LeftMenuAccount id="LeftMenuAccount1" runat="server" /></td><td valign="top"><uc:TaskRuleEditor id="TaskRuleEditor1" runat="server" /></td></tr></table>
</form>
</body>
</html>
