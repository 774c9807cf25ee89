<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.PreBuyDetail" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>墓位预定</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; } td { padding:2px 6px; }</style>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="TID" runat="server" /><input type="hidden" id="CustomerID" />
<table>
<tr><td>客户姓名</td><td><input id="CName" /> <input type="button" value="查找洽谈" onclick="findNegotiation()" /></td></tr>
<tr><td>意向洽谈</td><td><select id="NegotiationID" onchange="houses()"></select></td></tr>
<tr><td>墓位</td><td><select id="HouseID" runat="server"></select> 园区 <select id="PrecinctID" runat="server"></select></td></tr>
<tr><td>预定编号</td><td><input id="ContractID" /> 墓价 <input id="TombPrice" size="10" /> 折扣率 <input id="DiscountRate" size="4" value="<%= DisRate %>" />%</td></tr>
<tr><td>定金</td><td><input id="EarnestSum" size="10" /> 预定至 <input id="ObligateEndDate" size="10" /></td></tr>
<tr><td>折扣审批人</td><td><%= DiscountApproveUserName %></td></tr>
<tr id="earnestRow" style="display:none"><td>续缴定金</td><td><input id="ContinueAmount" size="10" /> 材料 <input id="TombMaterial" /> <input type="button" value="续缴" onclick="continueEarnest()" /></td></tr>
<tr id="artRow" style="display:none"><td>艺术墓变更</td><td>基价 <input id="BasePrice" size="8" /> 面积 <input id="SaleArea" size="5" /> 材料费 <input id="MaterialFee" size="8" /> <input type="button" value="变更" onclick="artChange()" /></td></tr>
</table>
<div style="display:none">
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
<input type="button" id="btnSave" value="保存" onclick="save()" /> <input type="button" id="btnCheck" value="审核通过" style="display:none" onclick="review(true)" /> <input type="button" id="btnBack" value="退回" style="display:none" onclick="review(false)" /> <input type="button" value="返回" onclick="go('PreBuyList.aspx')" />
<script type="text/javascript">
var P = WebRoot.MausoleumManagement.Sales.PreBuyDetail, T = WebRoot.MausoleumManagement.Sales.TombBuyDetail, id = '<%= ID %>';
function findNegotiation() {
    var xml = P.GetCustomerNegotiationListByName($v('CName')).value;
    negotiations(xml, 'NegotiationID');
    var it = new DOMParser().parseFromString(unescape(xml), 'text/xml').getElementsByTagName('ID')[0];
    $s('CustomerID', it ? it.textContent : ''); houses();
}
function houses(selected) {
    if (!T || !T.GetChooseListByNID) return;
    var doc = new DOMParser().parseFromString(unescape(T.GetChooseListByNID($v('NegotiationID')).value), 'text/xml'), items = doc.getElementsByTagName('Item'), h = '';
    for (var i = 0; i < items.length; i++) h += '<option value="' + items[i].getElementsByTagName('HouseID')[0].textContent + '">' + items[i].getElementsByTagName('HouseName')[0].textContent + '</option>';
    document.getElementById('HouseID').innerHTML = h; if (selected) $s('HouseID', selected);
}
function save() {
    var data = 'NegotiationID∝' + $v('NegotiationID') + '§CustomerID∝' + $v('CustomerID') + '§HouseID∝' + $v('HouseID') + '§ContractID∝' + $v('ContractID') +
        '§TombPrice∝' + $v('TombPrice') + '§DiscountRate∝' + $v('DiscountRate') + '§EarnestSum∝' + $v('EarnestSum') + '§IsObligate∝1§ObligateStartDate∝<%= CurrDate %>' +
        '§ObligateEndDate∝' + $v('ObligateEndDate') + '§DiscountApproveUserID∝<%= DiscountApproveUserID %>§ContractUserID∝<%= UserID %>§';
    var r = id != '0' ? answer(T.ModifyTombBuy('ID∝' + id + '§' + data)) : { code: '', text: T.AddTombBuy(data).value };
    if (String(r.text).indexOf('-1|') == 0 || (id != '0' && r.code != '0')) { alert(String(r.text).replace('-1|', '')); return; }
    alert('保存成功'); go('PreBuyList.aspx');
}
function review(ok) { var C = WebRoot.MausoleumManagement.Sales.ContractCheckList; alert(answer(ok ? C.Check(id) : C.UnSubmitCheck(id)).text); if (window.opener && window.opener.grid) window.opener.grid.load(); window.close(); }
function continueEarnest() { if (P.ContinueEarnest(parseInt(id, 10), $v('ContinueAmount'), $v('TombMaterial')).value == 1) { alert('已续缴'); go('PreBuyList.aspx'); } else alert('不能续缴'); }
function artChange() { if (P.ChangeArtInfo(parseInt(id, 10), $v('BasePrice') || '0', $v('SaleArea') || '0', $v('MaterialFee') || '0').value == 1) { alert('已变更'); go('PreBuyList.aspx'); } else alert('不能变更'); }
if (qs('Action') == 'Earnest') document.getElementById('earnestRow').style.display = '';
if (qs('Action') == 'ArtChange') document.getElementById('artRow').style.display = '';
if (id != '0' && T && T.GetTombBuy) {
    var o = record(T.GetTombBuy(id).value);
    document.getElementById('NegotiationID').innerHTML = '<option value="' + o.NegotiationID + '">' + (o.BusinessID || '') + ' ' + (o.CustomerName || '') + '</option>';
    fill(o, ['CustomerID', 'ContractID', 'TombPrice', 'DiscountRate', 'EarnestSum', 'ObligateEndDate']); $s('CName', o.CustomerName); houses(o.HouseID);
    if (qs('View') || qs('Action')) document.getElementById('btnSave').style.display = 'none';
    if (qs('Action') == 'check' && o.IsSubmitCheck == '1') document.getElementById('btnCheck').style.display = document.getElementById('btnBack').style.display = '';
} else if ('<%= NegotiationID %>' != '0') {
    var n = record(WebRoot.MausoleumManagement.Sales.NegotiationDetail.GetNegotiation('<%= NegotiationID %>').value);
    document.getElementById('NegotiationID').innerHTML = '<option value="<%= NegotiationID %>">' + n.BusinessID + ' ' + n.CustomerName + '</option>';
    $s('CustomerID', n.CustomerID); $s('CName', n.CustomerName); houses(qs('HouseID'));
}
</script>
</body>
</html>
