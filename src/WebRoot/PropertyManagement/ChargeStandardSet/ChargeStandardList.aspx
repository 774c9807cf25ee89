<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.PropertyManagement.ChargeStandardSet.ChargeStandardList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>收费标准</title>
<style>body { font:13px sans-serif; margin:4px; } #tree { float:left; width:22%; height:90vh; border:1px solid #aab; } #main { margin-left:24%; } table.grid { border-collapse:collapse; margin-top:6px; } .q span { margin-right:10px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
</head>
<body>
<iframe id="tree" src="../../PublicInfo/OfficeManagement/ShowSelect/HouseTree.aspx"></iframe>
<div id="main">
<form id="form1" runat="server">
<p>陵园：<b id="precinctName">全部</b></p>
<div class="q">
<span>编号 <input type="text" id="txtChargeID" runat="server" /></span>
<span>名称 <input type="text" id="txtChargeName" runat="server" /></span>
<span>收费项目 <asp:DropDownList id="ddlChargeItemList" runat="server" /></span>
<input type="button" id="btnSave" runat="server" value="查询" onclick="search()" />
<input type="button" id="btnAdd" runat="server" value="新增" onclick="DoAdd()" />
</div>
<div id="GridList"></div>
</form>
</div>
<script type="text/javascript">
// 左侧选陵园后列出其收费标准；新增、编辑在 ChargeStandardEdit 页
var grid, P = WebRoot.PropertyManagement.ChargeStandardSet.ChargeStandardList, precinctID = '';
var canAdd = '<%= CanAdd %>';
function v(id) { return document.getElementById(id).value; }
function condition() {
    var c = '';
    if (precinctID) c += 'A_PrecinctID_I_=_' + precinctID + '§';
    if (v('txtChargeID')) c += 'A_ChargeID_S_like_' + v('txtChargeID') + '§';
    if (v('txtChargeName')) c += 'A_ChargeName_S_like_' + v('txtChargeName') + '§';
    if (v('ddlChargeItemList') != '0') c += 'A_ChargeItemID_I_=_' + v('ddlChargeItemList') + '§';
    return c;
}
function search() { grid.load(condition(), 1); }
function HouseSelected(id, name) {
    var res = P.GetPrecinct(id);
    if (res.error || String(res.value).charAt(0) != '(') return;
    precinctID = id;
    document.getElementById('precinctName').textContent = eval(res.value).ResName;
    search();
}
function DoAdd() {
    if (!precinctID) { alert('请在左侧选择所属陵园'); return; }
    location = 'ChargeStandardEdit.aspx?PrecinctID=' + precinctID;
}
function DoEdit(id) { location = 'ChargeStandardEdit.aspx?ID=' + id; }
function DoDelete(id) {
    if (!confirm('确定删除该收费标准？')) return;
    var res = P.DelChargeStandard(id);
    if (res.error) { alert(res.error.Message); return; }
    var r = eval(res.value);
    alert(r.Summary);
    grid.load(null, null);
}
window.onload = function () {
    if (canAdd != '1') document.getElementById('btnAdd').style.display = 'none';
    grid = new Grid('GridList', P.Grid, ['序号', '名称', '编号', '收费项目', '计价单位', '单价', '规格', '状态', '操作']);
    search();
};
</script>
</body>
</html>
