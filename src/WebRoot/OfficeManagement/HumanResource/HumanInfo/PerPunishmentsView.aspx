<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.PerPunishmentsView" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>奖惩信息</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td><asp:Label id="Label1" runat="server" Text="员工" /></td><td><asp:TextBox id="PunishmentsUserID" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="PunishmentsTypeLab" runat="server" Text="奖惩类型" /></td><td><asp:DropDownList id="PunishmentsTypeID" runat="server" Enabled="false" /></td></tr>
<tr><td><asp:Label id="PunishmentsNameLab" runat="server" Text="奖惩标题" /></td><td><asp:TextBox id="PunishmentsTitle" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="PunishmentsDepictLab" runat="server" Text="奖惩描述" /></td><td><asp:TextBox id="PunishmentsDepict" runat="server" TextMode="MultiLine" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="Label2" runat="server" Text="处理" /></td><td><asp:TextBox id="Deal" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="Label3" runat="server" Text="奖惩日期" /></td><td><asp:TextBox id="PunishmentsDate" runat="server" ReadOnly="true" /></td></tr>
</table>
<asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
