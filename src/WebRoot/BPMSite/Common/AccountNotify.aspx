<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_AccountNotify" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/LeftMenuAccount.ascx" TagPrefix="uc" TagName="LeftMenuAccount" %>
<%@ Register Src="~/BPMSite/Controls/AccountNotify.ascx" TagPrefix="uc" TagName="AccountNotify" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>通知方式</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<uc:PageHeader id="PageHeader" runat="server" />
<table><tr><td valign="top" width="160"><uc:LeftMenuAccount id="LeftMenuAccount1" runat="server" /></td><td valign="top"><uc:AccountNotify id="AccountNotify1" runat="server" /></td></tr></table>
</form>
</body>
</html>
