<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.ChargeStandardList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>收费标准</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; } .q span { margin-right:10px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/Sales.js"></script>
</head>
<body>
<form id="paramForm" runat="server">
<div id="toolbar"></div>
<div class="q"><span>名称 <input type="text" data-c="A_ChargeName_S_like" /></span><span>编号 <input type="text" data-c="A_ChargeID_S_like" /></span></div>
<div id="GridList"></div>
<input type="button" value="确定" onclick="doSelect()" /> <input type="button" value="关闭" onclick="window.close()" />
</form>
<script type="text/javascript">
// 选择收费标准：勾选后交给打开者的 addCharges([[ID,编号,名称,项目,规格,单位,单价],...])
var grid, P = WebRoot.MausoleumManagement.Sales.ChargeStandardList, action = '<%= Action %>';
function singleCheck(box) { var b = document.getElementsByName('CID'); for (var i = 0; i < b.length; i++) if (b[i] != box) b[i].checked = false; }
function doSelect() {
    var b = document.getElementsByName('CID'), list = [];
    for (var i = 0; i < b.length; i++) if (b[i].checked) list.push($s('VList_' + b[i].value).value.split('∝'));
    if (window.opener && window.opener.addCharges) window.opener.addCharges(list);
    window.close();
}
window.onload = function () {
    grid = new Grid('GridList', P.Query, ['', '编号', '名称', '规格', '单位', '单价']);
    drawToolbar('toolbar', <%= Toolbar_Top %>, { button_search: function () { grid.load(buildCondition(), 1); }, button_clear: clearCondition });
    grid.load(buildCondition(), 1);
};
</script>
</body>
</html>
