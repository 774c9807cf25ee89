<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_SelMember" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/OrgTreeView.ascx" TagPrefix="uc" TagName="OrgTreeView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>选择成员</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<table width="100%"><tr><td valign="top" width="40%"><uc:OrgTreeView id="OrgTreeView1" runat="server" /></td>
<td valign="top"><iframe id="memberlist" name="memberlist" runat="server" width="100%" height="300" frameborder="0"></iframe></td></tr></table>
<asp:Button id="_bs" runat="server" Text="确定" CausesValidation="false" /> <asp:Button id="_bc" runat="server" Text="取消" OnClientClick="window.close();return false;" CausesValidation="false" />
</form>
</body>
</html>
