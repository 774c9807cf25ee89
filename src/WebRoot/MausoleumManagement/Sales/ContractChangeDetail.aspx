<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.ContractChangeDetail" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>合同变更</title>
<style>body { font:13px sans-serif; margin:6px; } td { padding:3px; } fieldset { margin-bottom:6px; } #charges td, #charges th { border:1px solid #ccc; }</style>
<script type="text/javascript" src="../../script/MausoleumManagement/Sales.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/TombBuyDetail.js"></script>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="TID" runat="server" />
<fieldset><legend>客户与洽谈</legend>
客户姓名 <input type="text" id="CName" /> <input type="button" value="查找洽谈" onclick="findCustomer()" />
<div id="negotiations"></div>
<input type="hidden" id="NegotiationID" /><input type="hidden" id="CustomerID" />
</fieldset>
<fieldset><legend>墓位</legend>
园区 <select id="PrecinctID" runat="server"></select>
墓位 <select id="HouseID" runat="server" onchange="houseChanged()"></select>
<div id="patterns"></div><input type="hidden" id="RoomPatternID" />
</fieldset>
<fieldset><legend>合同</legend>
<table>
<tr><td>合同编号</td><td><input type="text" id="ContractID" /></td><td>签约日期</td><td><input type="date" id="ContractDate" /></td><td>应收日期</td><td><input type="date" id="ShouldChargeDate" /></td></tr>
<tr><td>买受人</td><td><input type="text" id="Emptor" /></td><td>联系电话</td><td><input type="text" id="EmptorPhone" /></td><td>联系地址</td><td><input type="text" id="EmptorAddress" /></td></tr>
<tr><td>墓位价格</td><td><input type="text" id="TombPrice" onchange="calc()" /></td><td>折扣率(%)</td><td><input type="text" id="DiscountRate" onchange="calc()" /></td>
<td>定金</td><td><input type="text" id="EarnestSum" value="0" /></td></tr>
<tr><td>管理费</td><td><input type="text" id="MaintenanceFee" value="0" onchange="calc()" /></td><td>管理年限</td><td><input type="text" id="MaintenanceYears" value="0" /></td>
<td>优惠券</td><td><input type="text" id="CouponsNo" onchange="checkCoupons()" /><input type="hidden" id="CouponsSum" value="0" /></td></tr>
<tr><td>销售部门</td><td><select id="Department" runat="server"></select></td><td>业务员(用户ID)</td><td><input type="text" id="ContractUserID" /></td>
<td>折扣审批人(用户ID)</td><td><input type="text" id="DiscountApproveUserID" /></td></tr>
<tr><td>备注</td><td colspan="5"><input type="text" id="Remark" size="80" /></td></tr>
</table>
收费 <input type="button" value="选择收费标准" onclick="openPage('ChargeStandardList.aspx?Action=select')" />
<table id="charges" cellspacing="0"><tr><th>收费</th><th>数量</th><th>单价</th><th>折扣(%)</th><th></th></tr></table>
合同金额：<b id="ActualChargeSum">0</b>　<span id="state"></span>
</fieldset>
变更原因 <input type="text" id="ChangeReason" size="60" /><br />
<input type="button" id="btnSave" value="保存" onclick="save()" />
<input type="button" id="btnCheck" value="审核通过" style="display:none" onclick="review(true)" />
<input type="button" id="btnBack" value="退回" style="display:none" onclick="review(false)" />
<span id="prints" style="display:none"><input type="button" value="打印合同" onclick="postTid('PrintContract.aspx', ID)" />
<input type="button" value="配置附件" onclick="postTid('PrintContractSettings.aspx', ID)" />
<input type="button" value="成品艺术墓合同" onclick="postTid('PrintFinalArtContract.aspx', ID)" />
<input type="button" value="个性艺术墓合同" onclick="postTid('PrintSelfhoodArtContract.aspx', ID)" />
<input type="button" value="个性艺术墓协议" onclick="openPage('PrintTreaty.aspx?TID=' + ID)" /></span>
<input type="button" value="关闭" onclick="window.close()" />
<fieldset style="display:none"><legend>客户资料</legend>
<select id="CustomerSource" runat="server"></select><select id="cIDType" runat="server"></select><select id="cGender" runat="server"></select>
<select id="cCountryID" runat="server"></select><select id="cProvinceID" runat="server"></select><select id="cCityID" runat="server"></select>
<select id="cAreaID" runat="server"></select><select id="cCareer" runat="server"></select><select id="cFamilyIncome" runat="server"></select>
<select id="cEducation" runat="server"></select><select id="cuIDType" runat="server"></select><select id="cuGender" runat="server"></select>
<select id="cuCountryID" runat="server"></select><select id="cuProvinceID" runat="server"></select><select id="cuCityID" runat="server"></select>
<select id="cuAreaID" runat="server"></select><select id="cuCareer" runat="server"></select><select id="cuFamilyIncome" runat="server"></select>
<select id="cuEducation" runat="server"></select><select id="cuTombUseType" runat="server"></select><select id="cuIsCenotaph" runat="server"></select>
<select id="cuRelation" runat="server"></select>
</fieldset>
</form>
<script type="text/javascript">
var P = WebRoot.MausoleumManagement.Sales.ContractChangeDetail, CurrDate = '<%= CurrDate %>', UserID = '<%= UserID %>', DisRate = '<%= DisRate %>',
    DiscountApproveUserID = '<%= DiscountUserID %>', HasContractReview = '<%= HasContractReview %>', DisRatePermission = '<%= DisRatePermission %>',
    CanChangeUserName = '<%= CanChangeUserName %>';
</script>
<script type="text/javascript">
// 变更：记下改动的字段(购买信息)与收费，交服务端保存
var Names = { ContractID: '合同编号', ContractDate: '签约日期', Emptor: '买受人', EmptorPhone: '联系电话', EmptorAddress: '联系地址', TombPrice: '墓位价格',
    DiscountRate: '折扣率', EarnestSum: '定金', MaintenanceFee: '管理费', CouponsNo: '优惠券', ContractUserID: '业务员', Remark: '备注' };
function save() {
    if (!$s('ChangeReason').value) { alert('请填写变更原因！'); return; }
    var change = '购买信息：', charge = '';
    if ($s('HouseID').value != Old.HouseID) change += '墓位 ' + Old.HouseName + '→' + $s('HouseID').options[$s('HouseID').selectedIndex].text + ',';
    for (var k in Names) if (($s(k).value || '') != (Old[k] || '')) change += Names[k] + ' ' + (Old[k] || '') + '→' + $s(k).value + ',';
    if (chargeString() != OldCharges) charge = '收费附件：' + chargeString() + ',';
    answer(P.ModifyTombBuy(record(), change + '原因：' + $s('ChangeReason').value + ',', charge), function () { load(ID); OldCharges = chargeString(); });
}
var OldCharges = '';
window.addEventListener('load', function () {
    OldCharges = chargeString();
    if (CanChangeUserName != '1') $s('Emptor').readOnly = $s('ContractUserID').readOnly = true;
    if (DisRatePermission == '0') $s('DiscountRate').readOnly = true;
});
</script>
</body>
</html>
