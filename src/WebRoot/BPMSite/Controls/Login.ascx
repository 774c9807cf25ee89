<%@ Control Language="C#" Inherits="Controls_Login" %>
<table>
<tr><td>帐号</td><td><asp:TextBox id="_txtAccount" runat="server" /></td></tr>
<tr><td>密码</td><td><asp:TextBox id="_txtPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td></td><td><asp:Button id="_btnLogin" runat="server" Text="登录" OnClick="_btnLogin_Click" /> <asp:Label id="_labMsg" runat="server" ForeColor="Red" /></td></tr>
</table>
