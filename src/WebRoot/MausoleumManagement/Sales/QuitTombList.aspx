<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.QuitTombList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>退墓</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; } .q span { margin-right:10px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/Sales.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/StartBPM.js"></script>
</head>
<body>
<form id="paramForm" runat="server">
<div id="toolbar"></div>
<div class="q"><span>合同编号 <input type="text" data-c="B_ContractID_S_like" /></span><span>购买人 <input type="text" data-c="C_CustomerName_S_like" /></span></div>
<div id="GridList"></div>
</form>
<script type="text/javascript">
// 退墓申请：申请与审批在工作流中，退款在财务结算
var grid, P = WebRoot.MausoleumManagement.Sales.QuitTombList;
function cond() { var s = '<%= paidstatus %>'; return buildCondition() + (s != '' ? 'A_PaidStatus_I_=_' + s + '§' : ''); }
function doTombBuyView(id) { openPage('TombBuyDetail.aspx?ID=' + id + '&Action=view'); }
function doView(taskId) { openPage('../../BPMSite/Forms/Read.aspx?tid=' + taskId); }
window.onload = function () {
    grid = new Grid('GridList', P.Query, ['', '申请日期', '申请人', '合同编号', '购买人', '合同日期', '墓位', '合同金额', '定金', '已收金额', '审批', '结算', '有效', '经办日期', '经办人', '操作']);
    drawToolbar('toolbar', <%= Toolbar_Top %>, { button_search: function () { grid.load(cond(), 1); }, button_clear: clearCondition,
        button_add: function () { startBPM(201540); } });
    grid.load(cond(), 1);
};
</script>
</body>
</html>
