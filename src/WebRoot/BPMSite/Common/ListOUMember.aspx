<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ListOUMember" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/MemberListView.ascx" TagPrefix="uc" TagName="MemberListView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>成员</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server"><uc:MemberListView id="MemberListView1" runat="server" /></form>
</body>
</html>
