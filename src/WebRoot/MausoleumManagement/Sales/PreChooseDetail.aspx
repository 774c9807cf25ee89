<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.PreChooseDetail" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>墓位预留</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; } td { padding:2px 6px; }</style>
</head>
<body>
<form id="form1" runat="server">
<table>
<tr><td>客户姓名</td><td><input id="CName" /> <input type="button" value="查找洽谈" onclick="findNegotiation()" /></td></tr>
<tr><td>意向洽谈</td><td><select id="NegotiationID"></select></td></tr>
<tr><td>墓位编号</td><td><input id="HouseID" size="8" onchange="patterns()" /> <input type="button" value="选择墓位" onclick="pickHouse()" /> <span id="HouseName"></span></td></tr>
<tr><td>墓型</td><td><div id="RoomPatterns"></div></td></tr>
<tr class="ob"><td>预留时段</td><td><input id="ObligateStartDate" value="<%= CurrDate %>" size="16" /> 至 <input id="ObligateEndDate" size="16" /></td></tr>
</table>
<div style="display:none">
<select id="PrecinctID" runat="server"></select>
<select id="CustomerSource" runat="server"></select>
<select id="cIDType" runat="server"></select>
<select id="cGender" runat="server"></select>
<select id="cCountryID" runat="server"></select>
<select id="cProvinceID" runat="server"></select>
<select id="cCityID" runat="server"></select>
<select id="cAreaID" runat="server"></select>
<select id="cCareer" runat="server"></select>
<select id="cFamilyIncome" runat="server"></select>
<select id="cEducation" runat="server"></select>
<select id="cuIDType" runat="server"></select>
<select id="cuGender" runat="server"></select>
<select id="cuCountryID" runat="server"></select>
<select id="cuProvinceID" runat="server"></select>
<select id="cuCityID" runat="server"></select>
<select id="cuAreaID" runat="server"></select>
<select id="cuCareer" runat="server"></select>
<select id="cuFamilyIncome" runat="server"></select>
<select id="cuEducation" runat="server"></select>
<select id="cuTombUseType" runat="server"></select>
<select id="cuIsCenotaph" runat="server"></select>
<select id="cuRelation" runat="server"></select>
</div>
</form>
<input type="button" id="btnSave" value="保存" onclick="save()" /> <input type="button" value="返回" onclick="history.back()" />
<script type="text/javascript">
var C = WebRoot.MausoleumManagement.Sales.ChooseDetail, P = WebRoot.MausoleumManagement.Sales.PreChooseDetail;
var obligate = 1, id = qs('ID') || '', from = qs('FromID');
if (!obligate) { var rows = document.querySelectorAll('.ob'); for (var i = 0; i < rows.length; i++) rows[i].style.display = 'none'; }
function findNegotiation() { negotiations(P.GetCustomerNegotiationListByName($v('CName')).value, 'NegotiationID'); patterns(); }
function setNegotiation(nid, text) { document.getElementById('NegotiationID').innerHTML = '<option value="' + nid + '">' + text + '</option>'; }
function HouseSelected(hid, name, kind) { if (kind != '5') return; $s('HouseID', hid); document.getElementById('HouseName').innerHTML = name; patterns(); }
function patterns() { document.getElementById('RoomPatterns').innerHTML = $v('HouseID') ? unescape(C.GetRoomPatternList($v('HouseID'), $v('NegotiationID') || '0').value) : ''; }
function pattern() { var r = document.querySelector('input[name=rdoRoomPattern' + $v('HouseID') + ']:checked'); return r ? r.value : ''; }
function data() { return 'ID∝' + id + '§NegotiationID∝' + $v('NegotiationID') + '§HouseID∝' + $v('HouseID') + '§RoomPatternID∝' + pattern() + '§ObligateStartDate∝' + $v('ObligateStartDate') + '§ObligateEndDate∝' + $v('ObligateEndDate') + '§OpUserID∝<%= UserID %>§'; }
function save() {
    if (obligate) {
        var r = answer(id ? P.ModifyPreChoose(data()) : P.AddPreChoose(data()));
        if (r.code != '1') { alert(r.text); return; }
        alert('保存成功'); go('PreChooseList.aspx');
    } else {
        var n = (id ? P.EditChoose(data()) : P.AddChoose(data())).value;
        if (!(n > 0)) { alert('该墓位不可选购'); return; }
        alert('保存成功'); go('ChooseList.aspx');
    }
}
var src = id || from;
if (src) {
    var o = record(P.GetPreChoose(src).value);
    setNegotiation(o.NegotiationID, o.BusinessID + ' ' + o.CustomerName); $s('CName', o.CustomerName); $s('HouseID', o.HouseID);
    document.getElementById('HouseName').innerHTML = o.HouseName || '';
    patterns(); var r = document.getElementById('rdoRoomPattern_' + o.HouseID + '_' + o.RoomPatternID); if (r) r.checked = true;
    if (id) { $s('ObligateStartDate', o.ObligateStartDate); $s('ObligateEndDate', o.ObligateEndDate); document.getElementById('HouseID').disabled = obligate; }
    if (qs('View') || o.IsCanceled == '1') document.getElementById('btnSave').style.display = 'none';
} else if (qs('NID')) {
    var n = record(WebRoot.MausoleumManagement.Sales.NegotiationDetail.GetNegotiation(qs('NID')).value);
    setNegotiation(qs('NID'), n.BusinessID + ' ' + n.CustomerName); $s('CName', n.CustomerName);
}
</script>
</body>
</html>
