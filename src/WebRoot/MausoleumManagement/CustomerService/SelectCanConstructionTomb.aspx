<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.CustomerService.SelectCanConstructionTomb" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择可施工的合同</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; } .q span { margin-right:10px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/Sales.js"></script>
</head>
<body>
<form id="form1" runat="server">
<div id="toolbar"></div>
<div class="q">
<span>合同编号 <input type="text" data-c="A_ContractID_S_like" /></span><span>购买人 <input type="text" data-c="C_CustomerName_S_like" /></span>
<span>墓位 <input type="text" data-c="H_HouseName_S_like" /></span>
<asp:PlaceHolder id="holder" runat="server" /><asp:PlaceHolder id="holderPaidStatus" runat="server" />
</div>
<div id="GridList"></div>
</form>
<script type="text/javascript">
// 可施工：有效、已购买(非预定)、已审核且已收款的合同；选中交给打开者的 selectTombBuy(ID)
var grid, P = webroot.MausoleumManagement.CustomerService.SelectCanConstructionTomb;
var canConstruction = 'A_IsCanceled_I_=_0§A_IsObligate_I_=_0§A_IsSubmitCheck_I_=_2§A_PaidStatus_I_=_3§';
function cond() { return canConstruction + buildCondition(); }
function doSelect(id) { if (window.opener && window.opener.selectTombBuy) { window.opener.selectTombBuy(id); window.close(); } else doView(id); }
function doView(id) { openPage('../Sales/TombBuyDetail.aspx?ID=' + id + '&Action=view'); }
function ReadNegotiationDetails(nid) { openPage('../Sales/NegotiationDetail.aspx?ID=' + nid + '&Action=view'); }
window.onload = function () {
    grid = new Grid('GridList', P.Query, ['', '洽谈编号', '购买人', '洽谈日期', '销售状态', '收款状态', '合同编号', '合同日期', '应收日期', '墓位', '墓位状态', '合同金额', '定金', '审核', '有效', '经办日期', '经办人']);
    drawToolbar('toolbar', [['button_search', 1, '查询'], ['button_clear', 2, '重置']], {
        button_search: function () { grid.load(cond(), 1); }, button_clear: clearCondition
    });
    grid.load(cond(), 1);
};
</script>
</body>
</html>
