<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.MeetingRoomEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改会议室</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td><asp:Label id="roomNameLab" runat="server" Text="会议室名称" /></td>
    <td><asp:TextBox id="roomName" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator id="vrftxtflowName" runat="server" ControlToValidate="roomName" ErrorMessage="请输入会议室名称" /></td></tr>
<tr><td><asp:Label id="roomStatusLab" runat="server" Text="状态" /></td><td><asp:DropDownList id="roomStatus" runat="server" /></td></tr>
<tr><td><asp:Label id="roomEquipmentLab" runat="server" Text="设备" /></td><td><asp:TextBox id="roomEquipment" runat="server" Columns="40" /></td></tr>
<tr><td><asp:Label id="summaryLab" runat="server" Text="说明" /></td><td><asp:TextBox id="summary" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
</table>
<asp:Button id="btnSave" runat="server" Text="保存" />
<asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
