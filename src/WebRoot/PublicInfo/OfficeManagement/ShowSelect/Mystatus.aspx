<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.Mystatus" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的状态</title>
</head>
<body>
<form id="System_UserPassWord_Change" runat="server">
<h3>我的状态</h3>
<asp:RadioButtonList id="status" runat="server" RepeatDirection="Horizontal" />
<asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnClose" runat="server" Text="关闭" />
<asp:PlaceHolder id="jsPc" runat="server" />
</form>
</body>
</html>
