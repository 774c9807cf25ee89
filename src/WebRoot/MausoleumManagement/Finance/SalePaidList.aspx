<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Finance.SalesPaidList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>已收款</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<script type="text/javascript" src="../../script/Finance.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="paramForm" runat="server">
客户 <input id="sCustomerName" /> 合同编号 <input id="sContractID" />
</form>
<div id="toolbar"></div>
<div id="grid"></div>
<script type="text/javascript">
var L = WebRoot.MausoleumManagement.Finance.SalesPaidList;
var grid = new Grid('grid', L.Query, ['', '洽谈编号', '购买人', '销售状态', '收款状态', '墓位', '墓位状态', '合同编号', '合同金额', '科目', '收款', '票据', '收款日期', '收款人', '支付方式', '操作'], 20);
function reload() { grid.load(financeCondition(), 1); }
function act(n) { if (n == 2) document.getElementById('paramForm').reset(); if (n == 3) go('SaleList.aspx'); else reload(); }
function doView(id) { doBuyView(id); }
function doCancel(id) { cancelPaid(L.doCancel, id); }
toolbar(<%= Toolbar_Top %>, 'act');
reload();
</script>
</body>
</html>
