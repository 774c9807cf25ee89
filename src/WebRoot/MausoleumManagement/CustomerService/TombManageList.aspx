<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.CustomerService.TombManageList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓位施工单</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; } .q span { margin-right:10px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/Sales.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/StartBPM.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/Construction.js"></script>
</head>
<body>
<form id="form1" runat="server">
<div id="toolbar"></div>
<div class="q">
<span>合同编号 <input type="text" data-c="A_ContractID_S_like" /><input type="hidden" id="sTombBuyID" data-c="A_TombBuyID_I_=" /></span><span>申请人 <input type="text" data-c="A_Proposer_S_like" /></span>
<span>使用人 <input type="text" data-c="A_CustomerUserName_S_like" /></span><span>墓位 <input type="text" data-c="A_TombAddress_S_like" /></span>
<span>施工 <select data-c="A_ConstructionState_I_="><option value="">全部</option><option value="0">待施工</option><option value="1">施工中</option><option value="2">已完工</option></select></span>
<span>客户验收 <select data-c="A_CustomerCheckState_I_="><option value="">全部</option><option value="0">待验收</option><option value="1">未通过</option><option value="2">已通过</option></select></span>
</div>
<div id="GridList"></div>
</form>
<script type="text/javascript">
// 墓位施工单与三方验收(工程部、营销部、客户)：流程中办理，这里查询；"可施工合同"选出合同后列出它的施工单
var grid, P = webroot.MausoleumManagement.CustomerService.TombManageList;
function selectTombBuy(id) { clearCondition(); $s('sTombBuyID').value = id; grid.load(buildCondition(), 1); }
window.onload = function () {
    grid = new Grid('GridList', P.Query, ['', '申请日期', '申请人', '使用人', '联系电话', '合同编号', '合同日期', '墓位', '施工', '工程部验收', '营销部验收', '客户验收', '经办人', '经办日期', '操作']);
    drawToolbar('toolbar', [['button_search', 1, '查询'], ['button_clear', 2, '重置'], ['button_select', 3, '可施工合同'], ['button_add', 4, '新增施工单']], {
        button_search: function () { grid.load(buildCondition(), 1); }, button_clear: clearCondition,
        button_select: function () { openPage('SelectCanConstructionTomb.aspx?SearchSource=TombManageList'); },
        button_add: function () { startBPM(201810, 'TombBuyID=' + $s('sTombBuyID').value); }
    });
    grid.load(buildCondition(), 1);
};
</script>
</body>
</html>
