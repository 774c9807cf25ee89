<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Coupons.CouponsUse" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>优惠券使用明细</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
</head>
<body>
<form id="paramForm" runat="server">
<div id="toolbar"></div>
优惠券编号 <input id="sNo" /> 合同编号 <input id="sContract" /> 推介人 <input id="sIntro" /> 使用日期 <input type="date" id="sFrom" /> 至 <input type="date" id="sTo" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var P = webroot.MausoleumManagement.Coupons.CouponsUse;
var grid = new Grid('grid', P.Query, ['', '序号', '优惠券编号', '使用日期', '使用张数', '发放人', '是否陪同', '陪同人', '渠道', '推介人', '墓位', '合同编号', '实收金额', '墓价', '折扣率', '备注', '操作'], 20);
function condition() {
    var c = '';
    if ($v('sNo')) c += 't_CouponsNo_S_like_' + $v('sNo') + '§';
    if ($v('sContract')) c += 't_ContractID_S_like_' + $v('sContract') + '§';
    if ($v('sIntro')) c += 'i_UserName_S_like_' + $v('sIntro') + '§';
    if ($v('sFrom')) c += 't_OpDate_D_>=_' + $v('sFrom') + '§';
    if ($v('sTo')) c += 't_OpDate_D_<=_' + $v('sTo') + '§';
    return c;
}
var CouponsUse = {
    doView: function (id) { go('../Sales/TombBuyDetail.aspx?ID=' + id + '&Action=view'); },
    doViewTombBuy: function (id, saleMode) { go('../Sales/TombBuyDetail.aspx?ID=' + id + '&Action=view'); }
};
function act(n) {
    if (n == 1) grid.load(condition(), 1);
    else if (n == 2) { document.getElementById('paramForm').reset(); grid.load('', 1); }
    else if (n == 3) go('CouponsUse.aspx?toexcel=1&Condition=' + encodeURIComponent(encodeURIComponent(condition())));
}
toolbar(<%= Toolbar_Top %>, 'act');
grid.load('', 1);
</script>
</body>
</html>
