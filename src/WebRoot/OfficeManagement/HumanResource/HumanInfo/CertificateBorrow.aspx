<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.CertificateBorrow" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>证书借用</title>
</head>
<body>
<form id="myForm" runat="server">
<asp:Panel id="pnlBorrow" runat="server">
借用人 <asp:DropDownList id="BorrowUser" runat="server" DataTextField="UserName" DataValueField="UserID" /><br />
借用日期 <asp:TextBox id="BorrowDate" runat="server" /><br />
预计归还日期 <asp:TextBox id="ExpectGiveBackDate" runat="server" /><br />
备注 <asp:TextBox id="Remark" runat="server" Width="300" />
</asp:Panel>
<asp:Panel id="pnlBack" runat="server">
归还日期 <asp:TextBox id="TrueGiveBackDate" runat="server" />
</asp:Panel>
<asp:Button id="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" CausesValidation="false" />
<input type="button" value="关闭" onclick="window.close()" />
</form>
</body>
</html>
