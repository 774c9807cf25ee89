<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.ConsumeCardPayTransfer" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>消费卡缴费转帐</title>
</head>
<body style="font:13px sans-serif">
<form id="Form1" runat="server">
<asp:Label id="Label1" runat="server" /><br /><asp:Label id="Label2" runat="server" /><br /><asp:Label id="Label3" runat="server" /><br />
<asp:Label id="Label4" runat="server" /><br /><asp:Label id="Label5" runat="server" /><br />
<input type="button" value="关闭" onclick="window.close()" />
<div style="display:none"><asp:TextBox id="tmpValue" runat="server" /><asp:TextBox id="frmName" runat="server" /><asp:LinkButton id="LinkButtonHidden" runat="server" /></div>
</form>
</body>
</html>
