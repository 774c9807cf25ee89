<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.ContractCheckList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>合同审核</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; } .q span { margin-right:10px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/Sales.js"></script>
</head>
<body>
<form id="paramForm" runat="server">
<div id="toolbar"></div>
<div class="q">
<span>合同编号 <input type="text" data-c="A_ContractID_S_like" /></span><span>购买人 <input type="text" data-c="C_CustomerName_S_like" /></span>
<span>墓位 <input type="text" data-c="H_HouseName_S_like" /></span><br />
销售状态 <asp:PlaceHolder id="holder" runat="server" /><br />
收款状态 <asp:PlaceHolder id="holderPaidStatus" runat="server" />
</div>
<div id="GridList"></div>
</form>
<script type="text/javascript">
// 合同审核：审核在合同页中通过或退回；已审核未收款的可反审核
var grid, P = WebRoot.MausoleumManagement.Sales.ContractCheckList;
function cond() { return buildCondition({ Status: 'IN_N_Status', PaidStatus: 'IN_A_PaidStatus' }) + 'A_IsSubmitCheck_I_>_0§'; }
function ReadNegotiationDetails(nid) { openPage('NegotiationDetail.aspx?ID=' + nid + '&Action=view'); }
function doView(id) { openPage('TombBuyDetail.aspx?ID=' + id + '&Action=check'); }
function doPreBuyView(id) { openPage('PreBuyDetail.aspx?ID=' + id + '&Action=check'); }
function doUnCheck(id) { if (confirm('确定反审核？')) answer(P.UnCheck(id), function () { grid.load(); }); }
window.onload = function () {
    grid = new Grid('GridList', P.Query, ['', '洽谈编号', '购买人', '洽谈日期', '销售状态', '收款状态', '合同编号', '合同日期', '应收日期', '墓位', '墓位状态', '合同金额', '定金', '审核', '经办日期', '经办人', '审核人', '操作']);
    drawToolbar('toolbar', <%= Toolbar_Top %>, { button_search: function () { grid.load(cond(), 1); }, button_clear: clearCondition });
    grid.load(cond(), 1);
};
</script>
</body>
</html>
