<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.PostPositiveStaffSetEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>岗位转正设置</title>
<style>body { font:13px sans-serif; } td { padding:3px; }</style>
<script type="text/javascript">
function show(id, on) { document.getElementById(id).style.display = on ? '' : 'none'; }
function onIsIF(n) { show('rowIFDay', n == 1); }
function onIsDay(n) { show('rowOfDay', n == 1); }
</script>
</head>
<body>
<form id="Form1" runat="server">
<asp:Label id="contactLab" runat="server" Visible="false" /><asp:Label id="Label1" runat="server" Visible="false" />
<asp:Label id="installDateLab" runat="server" Visible="false" /><asp:Label id="upgradeDateLab" runat="server" Visible="false" />
<table>
<tr><td>岗位</td><td><asp:Label id="PostName" runat="server" /></td></tr>
<tr><td>转正方式</td><td>
  <input type="radio" id="TypeID_1" name="TypeID" runat="server" /><label for="TypeID_1">试用期按月</label>
  <input type="radio" id="TypeID_2" name="TypeID" runat="server" /><label for="TypeID_2">试用期按天</label>
  <input type="radio" id="TypeID_3" name="TypeID" runat="server" checked="true" /><label for="TypeID_3">不自动转正</label></td></tr>
<tr><td>试用期长度</td><td><asp:TextBox id="PositiveValue" runat="server" Width="60" /> (月或天)</td></tr>
<tr><td>到期提醒</td><td>
  <input type="radio" id="IsIF_1" name="IsIF" runat="server" onclick="onIsIF(1)" /><label for="IsIF_1">提前提醒</label>
  <input type="radio" id="IsIF_0" name="IsIF" runat="server" onclick="onIsIF(0)" checked="true" /><label for="IsIF_0">不提醒</label></td></tr>
<tr id="rowIFDay"><td>提前天数</td><td><asp:TextBox id="IFDay" runat="server" Width="60" /> 天</td></tr>
<tr><td>转正日统一设定</td><td>
  <input type="radio" id="IsDaySet_1" name="IsDaySet" runat="server" onclick="onIsDay(1)" /><label for="IsDaySet_1">是</label>
  <input type="radio" id="IsDaySet_0" name="IsDaySet" runat="server" onclick="onIsDay(0)" checked="true" /><label for="IsDaySet_0">否</label></td></tr>
<tr id="rowOfDay"><td>转正日</td><td>
  <input type="radio" id="OfDay_1" name="OfDay" runat="server" checked="true" /><label for="OfDay_1">到期当日</label>
  <input type="radio" id="OfDay_2" name="OfDay" runat="server" /><label for="OfDay_2">到期月末</label>
  <input type="radio" id="OfDay_3" name="OfDay" runat="server" /><label for="OfDay_3">到期月的</label>
  <asp:TextBox id="OfDay_V" runat="server" Width="40" /> 日</td></tr>
<tr><td><asp:Label id="Label2" runat="server" Text="备注" /></td><td><asp:TextBox id="Remark" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
</table>
<asp:Button id="btnSave" runat="server" Text="保存" />
<input type="button" id="BtnBack" runat="server" value="返回" />
</form>
<script type="text/javascript">
<asp:PlaceHolder id="jsHolder" runat="server" />
</script>
</body>
</html>
