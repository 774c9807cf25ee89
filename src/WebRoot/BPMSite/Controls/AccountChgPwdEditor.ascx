<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_AccountChgPwdEditor" %>
<asp:Panel id="_pnlPwd" runat="server">
<h4>修改密码</h4><asp:Label id="_labPwdCaption" runat="server" />
<table>
<tr><td>帐号</td><td><asp:Label id="_labAccount" runat="server" /></td></tr>
<tr><td>原密码</td><td><asp:TextBox id="_txtPwdOrg" runat="server" TextMode="Password" /></td></tr>
<tr><td>新密码</td><td><asp:TextBox id="_txtPwdNew" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认新密码</td><td><asp:TextBox id="_txtPwdCfm" runat="server" TextMode="Password" /></td></tr>
</table>
<asp:Button id="_btnChgPWD" runat="server" Text="修改" OnClick="ChgPWD_Click" CausesValidation="false" />
</asp:Panel>
<asp:Panel id="_pnlPwdCfm" runat="server" Visible="false"><h4>修改密码</h4>密码已修改，下次登录请用新密码。</asp:Panel>
