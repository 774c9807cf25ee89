<%@ Page Language="C#" AutoEventWireup="true" Inherits="Home_Login" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/Login.ascx" TagPrefix="uc" TagName="Login" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>工作流门户登录</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<uc:PageHeader id="PageHeader1" runat="server" Visible="false" />
<h3>工作流门户登录</h3>
<uc:Login id="Login1" runat="server" />
</form>
</body>
</html>
