<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.WorkFlow.My" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/HistoryList.ascx" TagPrefix="uc" TagName="HistoryList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>我的申请</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<uc:HistoryList id="HistoryList" runat="server" />
</form>
</body>
</html>
