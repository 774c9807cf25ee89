<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BasePage" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/LeftMenuCommon1.ascx" TagPrefix="uc" TagName="LeftMenuCommon1" %>
<%@ Register Src="~/BPMSite/Controls/ActiveUsersList.ascx" TagPrefix="uc" TagName="ActiveUsersList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>活动用户</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<uc:PageHeader id="PageHeader" runat="server" />
<table><tr><td valign="top" width="160"><uc:LeftMenuCommon1 id="LeftMenuCommon11" runat="server" /></td><td valign="top"><uc:ActiveUsersList id="ActiveUsersList1" runat="server" /></td></tr></table>
</form>
</body>
</html>
