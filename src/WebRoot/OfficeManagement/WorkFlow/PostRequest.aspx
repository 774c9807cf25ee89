<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.WorkFlow.PostRequest" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/PostRequest.ascx" TagPrefix="uc" TagName="PostRequest" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>发起流程</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form2" runat="server">
<uc:PostRequest id="PostRequest1" runat="server" />
</form>
</body>
</html>
