<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.TombBuyList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓位购买</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; } .q span { margin-right:10px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/Sales.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/StartBPM.js"></script>
</head>
<body>
<form id="paramForm" runat="server">
<div id="toolbar"></div>
<div class="q">
<span>合同编号 <input type="text" data-c="A_ContractID_S_like" /></span><span>购买人 <input type="text" data-c="C_CustomerName_S_like" /></span>
<span>墓位 <input type="text" data-c="H_HouseName_S_like" /></span><span>合同日期 <input type="date" data-c="A_ContractDate_D_&gt;=" /> 至 <input type="date" data-c="A_ContractDate_D_&lt;=" /></span><br />
销售状态 <asp:PlaceHolder id="holder" runat="server" /><br />
收款状态 <asp:PlaceHolder id="holderPaidStatus" runat="server" /><br />
墓位状态 <asp:PlaceHolder id="holderRoomStatus" runat="server" />
<asp:HiddenField id="hidMenuType" runat="server" />
</div>
<div id="GridList"></div>
</form>
<script type="text/javascript">
// 墓位购买合同列表：查询、购买(登记)、修改、删除、提交审核、导出
var grid, P = WebRoot.MausoleumManagement.Sales.TombBuyList;
function cond() { return buildCondition({ Status: 'IN_N_Status', PaidStatus: 'IN_A_PaidStatus', RoomStatus: 'IN_R_RoomStatusName' }) + ($s('hidMenuType').value == '1' ? 'MenuType=1§' : ''); }
function doView(id) { openPage('TombBuyDetail.aspx?ID=' + id + '&Action=view'); }
function doEdit(id) { openPage('TombBuyDetail.aspx?ID=' + id); }
function doDelete(id) { if (confirm('确定删除该合同？')) answer(P.Delete(id), function () { grid.load(); }); }
function doSubmiCheck(id) { if (confirm('确定提交审核？')) answer(P.SubmitCheck(id), function () { grid.load(); }); }
function doQuit(id) { startBPM(201540, 'TombBuyID=' + id); }
function doQuitView(taskId) { openPage('../../BPMSite/Forms/Read.aspx?tid=' + taskId); }
window.onload = function () {
    grid = new Grid('GridList', P.Query, ['', '合同编号', '合同日期', '购买人', '使用人', '墓位', '墓位状态', '收款状态', '审核', '有效', '业务员', '经办人', '审核人', '操作']);
    drawToolbar('toolbar', <%= Toolbar_Top %>, {
        button_search: function () { grid.load(cond(), 1); }, button_clear: clearCondition,
        button_add: function () { openPage('TombBuyDetail.aspx'); },
        btnToExcel: function () { window.location = 'TombBuyList.aspx?toexcel=1&Condition=' + encodeURIComponent(cond()); }
    });
    grid.load(cond(), 1);
};
</script>
</body>
</html>
