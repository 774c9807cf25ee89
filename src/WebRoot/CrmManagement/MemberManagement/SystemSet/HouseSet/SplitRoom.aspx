<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.SplitRoom" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>拆分房间</title>
<style>body { font:13px sans-serif; } td input { width:90px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<p>拆分 <span id="ObjectLabel" runat="server"></span>(编号 <%= RoomID %>，收费面积 <%= ChargeArea %>)为：</p>
<input type="hidden" id="nodesnum1" name="nodesnum1" value="0" />
<table id="rows"><tr><th>编号</th><th>名称</th><th>收费面积</th><th>所属楼层</th><th>户型模板</th><th>房型</th><th>助记码</th></tr></table>
<input type="button" value="添加一间" onclick="addRow()" />
<input type="button" id="btnSave" runat="server" causesvalidation="false" value="拆分" />
<input type="button" value="返回" onclick="back()" />
</form>
<script type="text/javascript">
var n = 0;
function addRow() {
    var tr = document.getElementById('rows').insertRow(-1), p = 'type1_' + n + '_', k = n + 1;
    var v = { ResID: '<%= RoomID %>-' + k, ResName: '<%= RoomName %>-' + k, ChargeArea: '', BelongFloor: '<%= BelongFloor %>',
        RoomDetail: '<%= RoomDetailID %>', HouseType: '<%= HouseType %>', HelpInput: '<%= HelpInput %>-' + k };
    for (var f in v) tr.insertCell(-1).innerHTML = '<input type="text" name="' + p + f + '" value="' + v[f] + '" />';
    document.getElementById('nodesnum1').value = ++n;
}
function window_onload() { if (n == 0) { addRow(); addRow(); } }
window_onload();
// 拆分后为各新房间分配原房间的仪表
function save(ids, names, houseID, kind) { location = 'SplitMeter.aspx?HouseID=' + houseID + '&ReturnValue=' + ids; }
function back() { location = '../../../../CRM/HouseSet/HouseResult.aspx?HouseID=<%= HouseID %>'; }
</script>
<asp:PlaceHolder id="javaHolder" runat="server" />
</body>
</html>
