<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_AccountInfo" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/LeftMenuAccount.ascx" TagPrefix="uc" TagName="LeftMenuAccount" %>
<%@ Register Src="~/BPMSite/Controls/AccountMgr.ascx" TagPrefix="uc" TagName="AccountMgr" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>个人信息</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<uc:PageHeader id="PageHeader" runat="server" />
<table><tr><td valign="top" width="160"><uc:LeftMenuAccount id="LeftMenuAccount1" runat="server" /></td><td valign="top"><uc:AccountMgr id="AccountInfo1" runat="server" /></td></tr></table>
</form>
</body>
</html>
