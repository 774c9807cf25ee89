<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Finance.SalesList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>销售收款</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<script type="text/javascript" src="../../script/Finance.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="paramForm" runat="server">
客户 <input id="sCustomerName" /> 合同编号 <input id="sContractID" />
待结算 <select id="sType"><option value="1">待收款</option><option value="2">待退款</option></select>
<a href="SalePaidList.aspx">已收款</a>
</form>
<div id="toolbar"></div>
<h4>待结算</h4><div id="grid"></div>
<h4>已收款</h4><div id="grid2"></div>
<h4>已退款</h4><div id="grid3"></div>
<script type="text/javascript">
var L = WebRoot.MausoleumManagement.Finance.SalesList;
var grid = new Grid('grid', L.Query, ['', '合同编号', '合同日期', '购买人', '使用人', '收款状态', '应收日期', '墓位', '墓位状态', '合同金额', '定金', '业务员', '经办人', '操作'], 20);
var grid2 = new Grid('grid2', L.Query2, ['', '合同编号', '合同日期', '购买人', '使用人', '收款状态', '墓位', '墓位状态', '合同金额', '收款', '票据', '收款日期', '收款人', '支付方式', '墓证', '备注', '操作'], 20);
var grid3 = new Grid('grid3', L.Query3, ['', '合同编号', '合同日期', '购买人', '使用人', '退墓日期', '墓位', '墓位状态', '合同金额', '已收', '应退', '科目', '退款', '退款日期', '经办人', '支付方式', '备注', '操作'], 20);
function pending() { return 'A_IsObligate_I_=_0§' + ($v('sType') == '2' ? 'Q_PaidStatus_I_=_2§' : 'A_PaidStatus_I_=_2§') + financeCondition(); }
function reload() { grid.load(pending(), 1); grid2.load(financeCondition(), 1); grid3.load(financeCondition(), 1); }
function act(n) {
    if (n == 2) document.getElementById('paramForm').reset();
    if (n == 4) { go('SaleList.aspx?toexcel=1&detailType=0&Condition=' + encodeURIComponent(encodeURIComponent(pending()))); return; }
    reload();
}
function doView(id) { doBuyView(id); }
function doPaid(id) { go('SalesPayment.aspx?ID=' + id); }
function doCancel(id) { cancelPaid(L.doCancel, id); }
function doCancel3(id) { cancelPaid(L.doCancel3, id); }
function doViewTask(taskId) { go('../../OfficeManagement/Main/BPMTask.aspx'); }
toolbar(<%= Toolbar_Top %>, 'act');
reload();
</script>
</body>
</html>
