<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.system.MeetingRoomList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>会议室管理</title>
</head>
<body>
<form id="Form1" runat="server">
<asp:Button id="btnAdd" runat="server" Text="新增会议室" />
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" OnItemCommand="DataOperate" CellPadding="3">
<Columns>
<asp:TemplateColumn HeaderText="会议室名称"><ItemTemplate>
<asp:LinkButton id="lnkRoomName" runat="server" CommandName="RoomName" Text='<%# DataBinder.Eval(Container.DataItem, "RoomName") %>' />
<input type="hidden" id="hidID" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "ID") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="StatusName" HeaderText="状态" />
<asp:BoundColumn DataField="RoomEquipment" HeaderText="设备" />
<asp:BoundColumn DataField="Summary" HeaderText="说明" />
</Columns>
</asp:DataGrid>
</form>
</body>
</html>
