<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskList_Default" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/TaskTree.ascx" TagPrefix="uc" TagName="TaskTree" %>
<%@ Register Src="~/BPMSite/Controls/TaskList.ascx" TagPrefix="uc" TagName="TaskList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>我的待办</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<uc:PageHeader id="PageHeader" runat="server" />
<table><tr><td valign="top"><uc:TaskTree id="TaskTree" runat="server" /></td><td valign="top"><uc:TaskList id="TaskList" runat="server" /></td></tr></table>
</form>
</body>
</html>
