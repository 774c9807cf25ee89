<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.system.ParamValueQueryList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>参数值</title>
</head>
<body>
<form id="Form1" runat="server">
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" CellPadding="3">
<Columns>
<asp:BoundColumn DataField="ParamValueID" HeaderText="编号" />
<asp:BoundColumn DataField="ParamValueName" HeaderText="名称" />
<asp:BoundColumn DataField="ParamValue" HeaderText="参数值" />
<asp:BoundColumn DataField="OrderID" HeaderText="排序" />
</Columns>
</asp:DataGrid>
<asp:Button id="Button1" runat="server" Text="返回" />
</form>
</body>
</html>
