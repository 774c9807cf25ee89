<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Finance.EarnestList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>定金收款</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<script type="text/javascript" src="../../script/Finance.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="paramForm" runat="server">
客户 <input id="sCustomerName" /> 编号 <input id="sContractID" /> <a href="EarnestPaidList.aspx">已收定金</a>
</form>
<div id="toolbar"></div>
<h4>待收定金</h4><div id="grid"></div>
<h4>已收定金</h4><div id="grid2"></div>
<script type="text/javascript">
var L = WebRoot.MausoleumManagement.Finance.EarnestList;
var grid = new Grid('grid', L.Query, ['', '编号', '日期', '洽谈编号', '购买人', '使用人', '洽谈日期', '收款状态', '墓位', '墓位状态', '定金', '经办日期', '经办人', '操作'], 20);
var grid2 = new Grid('grid2', L.Query2, ['', '编号', '日期', '购买人', '使用人', '收款状态', '墓位', '墓位状态', '定金', '科目', '收款', '票据', '收款日期', '收款人', '支付方式', '备注', '操作'], 20);
function reload() { grid.load('A_IsEarnestPaid_I_=_1§A_PaidStatus_I_=_2§' + financeCondition(), 1); grid2.load(financeCondition(), 1); }
function act(n) { if (n == 2) document.getElementById('paramForm').reset(); reload(); }
function doPaid(id) { go('EarnestPayment.aspx?ID=' + id); }
function doCancel(id) { cancelPaid(L.doCancel, id); }
toolbar(<%= Toolbar_Top %>, 'act');
reload();
</script>
</body>
</html>
