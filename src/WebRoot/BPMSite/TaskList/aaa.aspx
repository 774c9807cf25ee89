<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskList_aaa" %>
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
<input type="button" value="确定" onclick="F_CloseDialogN(null,1,0,'请至少选择一项','','')" /> <input type="button" value="取消" onclick="window.close()" />
</form>
</body>
</html>
