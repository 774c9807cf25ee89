<%@ Page Language="C#" AutoEventWireup="true" Inherits="Template_Default" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>工作流门户</title>
</head>
<body>
<form id="form1" runat="server"><uc:PageHeader id="PageHeader" runat="server" /></form>
</body>
</html>
