<%@ Page Language="C#" AutoEventWireup="true" Inherits="Webroot.MausoleumManagement.Sales.ContractChange" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>合同变更</title>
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
收款状态 <asp:PlaceHolder id="holderPaidStatus" runat="server" />
</div>
<div id="GridList"></div>
<div id="detailBox" style="display:none"><h4>变更明细</h4><div id="DetailList"></div></div>
</form>
<script type="text/javascript">
// 合同变更：已审核的合同可变更；明细列出合同的变更记录
var grid, detail, P = Webroot.MausoleumManagement.Sales.ContractChange;
function cond() { return buildCondition({ PaidStatus: 'IN_A_PaidStatus' }); }
function readNegotiationDetails(nid) { openPage('NegotiationDetail.aspx?ID=' + nid + '&Action=view'); }
function doChange(id, paidType, saleMode) { openPage('ContractChangeDetail.aspx?ID=' + id); }
function doSearchDetail(contractId) { $s('detailBox').style.display = ''; detail.load('A_ContractID_I_=_' + contractId + '§', 1); }
function doShow(id) { openPage('ShowChangeDetail.aspx?ID=' + id); }
window.onload = function () {
    grid = new Grid('GridList', P.QueryContract, ['', '洽谈编号', '购买人', '合同编号', '墓位', '合同日期', '合同金额', '定金', '经办日期', '业务员', '经办人', '审核人', '操作']);
    detail = new Grid('DetailList', P.Query, ['', '序号', '合同编号', '变更人', '变更日期', '变更内容', '操作']);
    drawToolbar('toolbar', <%= TopToolbar %>, { button_search: function () { grid.load(cond(), 1); }, button_clear: clearCondition });
    grid.load(cond(), 1);
};
</script>
</body>
</html>
