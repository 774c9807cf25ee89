<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.UserSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择人员</title>
<style>select.l { width:200px; height:260px; } td { vertical-align:top; padding:4px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<asp:DropDownList id="dar" runat="server" AutoPostBack="true"><asp:ListItem Value="0">按部门</asp:ListItem><asp:ListItem Value="1">按角色</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="dorr" runat="server" AutoPostBack="true" />
<table><tr>
<td><asp:Label id="Label1" runat="server" Text="可选人员" /><br /><asp:ListBox id="lstAllUser" runat="server" CssClass="l" /></td>
<td><br /><asp:Button id="btnAdd" runat="server" Text="添加 &gt;" /><br /><br /><asp:Button id="btnDele" runat="server" Text="&lt; 移除" /></td>
<td><asp:Label id="Label2" runat="server" Text="已选人员" /><br /><asp:ListBox id="lstSUser" runat="server" CssClass="l" /></td>
</tr></table>
<input type="hidden" id="uToUserID" runat="server" /><input type="hidden" id="uToUserName" runat="server" />
</form>
</body>
</html>
