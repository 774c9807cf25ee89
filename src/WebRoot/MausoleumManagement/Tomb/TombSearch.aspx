<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Tomb.TombSearch" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓位查询</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="paramForm" runat="server">
状态 <select id="StatusName"><option value="">全部</option></select> 墓式 <select id="IsArt"><option value="">全部</option></select>
穴数 <select id="GraveNum"><option value="">全部</option></select>
</form>
<div id="toolbar"></div>
<div id="grid"></div>
<script type="text/javascript">
var S = webroot.MausoleumManagement.Tomb.TombSearch, canSaleOnly = '<%= IsCanSaleOnly %>';
var grid = new Grid('grid', S.Query, ['', '序号', '墓位', '墓式', '墓型', '穴数', '状态', '墓价', '合同金额', '折扣率'], 20);
function options(sel, rows, byName) { var h = ''; for (var i = 0; i < rows.length; i++) h += '<option value="' + (byName ? rows[i].ParamValueName : rows[i].ParamValue) + '">' + rows[i].ParamValueName + '</option>'; document.getElementById(sel).innerHTML += h; }
S.GetSearchCondition(function (r) { var p = r.value.split('|'); options('StatusName', eval(p[0]), true); options('IsArt', eval(p[1])); options('GraveNum', eval(p[2])); });
function condition() { return kv(['StatusName', 'IsArt', 'GraveNum']) + 'IsCanSaleOnly∝' + canSaleOnly + '§'; }
function act(n) {
    if (n == 1) grid.load(condition(), 1);
    else if (n == 2) { document.getElementById('paramForm').reset(); grid.load(condition(), 1); }
    else if (n == 3) location.href = 'TombSearch.aspx?toexcel=1&Condition=' + encodeURIComponent(condition());
}
toolbar(<%= Toolbar_Top %>, 'act');
grid.load(condition(), 1);
</script>
</body>
</html>
