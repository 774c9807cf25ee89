<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.EngineeringManagement.TombPatternConstructionList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓型施工</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; } .q span { margin-right:10px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/Sales.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/StartBPM.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/Construction.js"></script>
</head>
<body>
<form id="paramForm" runat="server">
<div id="toolbar"></div>
<div class="q">
<span>单号 <input type="text" data-c="A_OrderID_S_like" /></span><span>合同编号 <input type="text" data-c="A_ContractID_S_like" /></span><span>申请人 <input type="text" data-c="A_Proposer_S_like" /></span>
<span>墓区 <select id="sBlock" data-c="A_TombAddress_S_like"></select></span><span>申请部门 <select id="sDepartment" data-c="A_Department_S_="></select></span><br />
<span>申请日期 <input type="date" data-c="A_CreateDate_D_>=" /> 至 <input type="date" data-c="A_CreateDate_D_<=" /></span>
<span>有效 <select data-c="A_IsCanceled_I_="><option value="">全部</option><option value="0">有效</option><option value="1">无效</option></select></span>
<span>加急 <select data-c="A_IsHurry_I_="><option value="">全部</option><option value="1">加急</option><option value="0">普通</option></select></span>
<span>状态 <label><input type="checkbox" name="ProcessState" value="3" />已发起</label> <label><input type="checkbox" name="ProcessState" value="0" />已确认</label>
<label><input type="checkbox" name="ProcessState" value="1" />已拒绝</label> <label><input type="checkbox" name="ProcessState" value="2" />已退回</label>
<label><input type="checkbox" name="ProcessState" value="4" />已完工</label></span>
</div>
<div id="GridList"></div>
</form>
<script type="text/javascript">
// 墓型施工单：流程中发起与办理，这里查询、导出
var grid, P = webroot.MausoleumManagement.EngineeringManagement.TombPatternConstructionList;
function cond() { return buildCondition({ ProcessState: 'IN_A_ProcessState' }); }
window.onload = function () {
    fillSelect('sBlock', P.InitBlockList(0).value, 'HouseName', 'HouseName');
    fillSelect('sDepartment', P.InitDepartment().value, 'DepartmentName', 'DepartmentName');
    grid = new Grid('GridList', P.Query, ['', '单号', '申请日期', '合同编号', '申请人', '联系电话', '使用人', '墓位', '墓式', '墓型', '备注', '完工日期', '状态', '有效', '加急', '拟稿人', '操作']);
    drawToolbar('toolbar', [['button_search', 1, '查询'], ['button_clear', 2, '重置'], ['button_excel', 3, '导出'], ['button_add', 4, '新增']], {
        button_search: function () { grid.load(cond(), 1); }, button_clear: clearCondition,
        button_excel: function () { exportExcel('TombPatternConstructionList.aspx', cond()); },
        button_add: function () { startBPM(202515); }
    });
    grid.load(cond(), 1);
};
</script>
</body>
</html>
