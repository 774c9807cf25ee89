<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Sales.SaleControlDetail" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>销控</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; } td { padding:2px 6px; }</style>
</head>
<body>
<form id="form1" runat="server">
<table>
<tr><td>墓位编号</td><td><input id="HouseID" /> <input type="button" value="选择墓位" onclick="pickHouse()" /> (多个以逗号分隔) <span id="HouseName"></span></td></tr>
<tr><td>销控时段</td><td><input id="StartDate" size="10" /> 至 <input id="EndDate" size="10" /></td></tr>
<tr><td>销控原因</td><td><textarea id="SaleControlReason" rows="3" cols="50"></textarea></td></tr>
<tr><td>发起人</td><td><span id="BllUserName"><%= UserName %></span> <span id="StatusName"></span></td></tr>
<tr id="undoRow" style="display:none"><td>撤控原因</td><td><textarea id="UndoReason" rows="2" cols="50"></textarea></td></tr>
</table>
</form>
<div id="toolbar"></div>
<script type="text/javascript">
var S = webroot.MausoleumManagement.Sales.SaleControlDetail, id = qs('ID');
function HouseSelected(hid, name, kind) { if (kind != '5') return; $s('HouseID', ($v('HouseID') ? $v('HouseID') + ',' : '') + hid); document.getElementById('HouseName').innerHTML += name + ' '; }
function act(n) {
    if (n == 1) {
        var r = S.AddSaleControl(kv(['HouseID', 'StartDate', 'EndDate', 'SaleControlReason']) + 'OpUserID∝<%= UserID %>§').value;
        if (r > 0) { alert('已销控'); go('SaleControlList.aspx'); } else alert('没有可售的墓位可销控');
    } else if (n == 4) {
        if (S.Undo('ID∝' + id + '§UndoReason∝' + $v('UndoReason') + '§UndoUserID∝<%= UserID %>§').value == 1) { alert('已撤控'); go('SaleControlList.aspx'); } else alert('撤控失败');
    } else go('SaleControlList.aspx');
}
toolbar(<%= Toolbar_Top %>, 'act');
if (id) {
    var o = JSON.parse(S.GetSaleControl(parseInt(id, 10)).value || '[{}]');
    o = o.length ? o[0] : o;
    fill(o, ['HouseID', 'SaleControlReason', 'UndoReason']);
    $s('StartDate', (o.StartDate || '').substr(0, 10)); $s('EndDate', (o.EndDate || '').substr(0, 10));
    document.getElementById('HouseName').innerHTML = o.HouseName || ''; document.getElementById('BllUserName').innerHTML = o.BllUserName || '';
    document.getElementById('StatusName').innerHTML = o.StatusName || '';
    if (qs('action') == 'UnDo' || o.BStatus == 1) document.getElementById('undoRow').style.display = '';
}
</script>
</body>
</html>
