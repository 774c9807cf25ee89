<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.ReminderNeedCheck" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>待审核</title>
<style>body { font:13px sans-serif; margin:2px; } td.TDR { color:#666; }</style>
<script type="text/javascript">
function doViewContract(id) { top.ActionPerform('', '合同审核', 'MausoleumManagement/Sales/ContractCheckList.aspx'); }
function doViewSaleControl(id) { top.ActionPerform('', '销控', 'MausoleumManagement/Sales/SaleControlDetail.aspx?action=View&ID=' + id); }
</script>
</head>
<body>
<form id="From1" runat="server"><asp:PlaceHolder id="PlaceHolder1" runat="server" /><table width="100%"><asp:PlaceHolder id="jsPc" runat="server" /></table></form>
</body>
</html>
