<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Finance.EarnestPayment" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>定金收款</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<script type="text/javascript" src="../../script/Finance.js"></script>
<style>body { font:13px sans-serif; } td { padding:2px 6px; }</style>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="TID" runat="server" />
<table>
<tr><td>编号</td><td id="sContractID"></td><td>购买人</td><td id="sCustomerName"></td></tr>
<tr><td>使用人</td><td id="sUsers"></td><td>墓位</td><td id="sHouseName"></td></tr>
<tr><td>合同金额</td><td id="sActualChargeSum"></td><td>收款状态</td><td id="sPaidStatus"></td></tr>
<tr><td>定金</td><td id="sEarnestSum"></td><td>已收定金</td><td id="sPaidEarnestSum"></td></tr>
<tr><td>已收墓款</td><td id="sPaidChargeSum"></td><td>应退金额</td><td id="sQuitChargeSum"></td></tr>
<tr><td>金额</td><td><input id="ChargePaid" size="10" /></td><td>支付方式</td><td><select id="SquareTypeID" runat="server"></select></td></tr>
<tr><td>票据编号</td><td><input id="BillNo" /> <label><input type="checkbox" id="IsReceipt" />收据</label> <span id="billInfo"></span></td><td>备注</td><td><input id="Remark" /></td></tr>

</table>
<input type="button" id="btnPay" value="收款" /> <input type="button" value="返回" onclick="history.back()" />
<h4>收费明细</h4><div id="charges"></div>
<h4>管理费</h4><div id="maintenance"></div>
</form>
<script type="text/javascript">
paymentPage('<%= sID %>', WebRoot.MausoleumManagement.Finance.EarnestPayment.DoEarnestPayment);
</script>
</body>
</html>
