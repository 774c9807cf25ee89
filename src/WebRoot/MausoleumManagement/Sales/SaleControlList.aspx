<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Sales.SaleControlList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>销控</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="form1" runat="server">
墓位 <input id="sHouseName" /> 状态 <select id="sBStatus"><option value="">全部</option><option value="0">销控中</option><option value="1">已撤控</option></select>
</form>
<div id="toolbar"></div>
<div id="grid"></div>
<script type="text/javascript">
var L = webroot.MausoleumManagement.Sales.SaleControlList;
var grid = new Grid('grid', L.Query, ['', '序号', '发起人', '销控日期', '墓位', '自/至', '状态', '销控原因', '操作'], 20);
function condition() {
    var c = '';
    if ($v('sHouseName')) c += 'h_HouseName_S_like_' + $v('sHouseName') + '§';
    if ($v('sBStatus')) c += 'a_BStatus_I_=_' + $v('sBStatus') + '§';
    return c;
}
var SaleControlPage = { doView: function (id, action) { go('SaleControlDetail.aspx?action=' + action + '&ID=' + id); } };
function act(n) { if (n == 1) grid.load(condition(), 1); else if (n == 2) { document.getElementById('form1').reset(); grid.load('', 1); } else if (n == 3) go('SaleControlDetail.aspx?action=add'); }
toolbar(<%= Toolbar_Top %>, 'act');
grid.load('', 1);
</script>
</body>
</html>
