<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CRM.decode1" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员密码解码</title><style>body { font:13px sans-serif; }</style></head>
<body>
<form id="Form1" runat="server">
<asp:Label id="Label1" runat="server">保存的密码</asp:Label>
<asp:TextBox id="TextBox1" runat="server" Width="320px" />
<asp:Button id="Button1" runat="server" Text="解码" />
<p><asp:PlaceHolder id="PlaceHolder1" runat="server" /></p>
</form>
</body>
</html>
