<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.HomePageToolPanle" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>日历与在线人员</title>
<style>body { font:13px sans-serif; margin:4px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<asp:Calendar id="Calendar1" runat="server" />
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnItemCommand="DataOperate" CellPadding="2">
<Columns>
<asp:TemplateColumn HeaderText="在线人员"><ItemTemplate>
<asp:Label id="lblUser" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "UserID") %>' />
<input type="hidden" id="hidUserID" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "UserID") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="LoginDate" HeaderText="登录时间" DataFormatString="{0:MM-dd HH:mm}" />
<asp:BoundColumn DataField="IP" HeaderText="IP" />
</Columns>
</asp:DataGrid>
</form>
</body>
</html>
