<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.ReminderPayment" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>待付款提醒</title>
<style>body { font:13px sans-serif; margin:2px; } td.TDR { color:#666; }</style>
<script type="text/javascript">function ViewTombBuy(id) { top.ActionPerform('', '待付款提醒', 'MausoleumManagement/Sales/TombBuyDetail.aspx?ID=' + id); }</script>
</head>
<body>
<form id="From1" runat="server"><asp:PlaceHolder id="PlaceHolder1" runat="server" /><table width="100%"><asp:PlaceHolder id="jsPc" runat="server" /></table></form>
</body>
</html>
