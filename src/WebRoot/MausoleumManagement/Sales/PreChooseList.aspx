<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.PreChooseList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓位预留</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; } td { padding:2px 6px; }</style>
</head>
<body>
<form id="paramForm" runat="server">
客户 <input id="sCustomerName" /> 墓位 <input id="sHouseName" /> 
</form>
<div id="toolbar"></div>
<div id="grid"></div>
<script type="text/javascript">
var L = WebRoot.MausoleumManagement.Sales.PreChooseList;
var grid = new Grid('grid', L.Query, ['', '洽谈编号', '客户', '洽谈日期', '墓位', '预留时段', '业务员', '经办人', '操作'], 20);
function condition() {
    var c = 'a_IsObligate_I_=_1§';
    if ($v('sCustomerName')) c += 'c_CustomerName_S_like_' + $v('sCustomerName') + '§';
    if ($v('sHouseName')) c += 'h_HouseName_S_like_' + $v('sHouseName') + '§';
    var st = document.querySelectorAll('input[name=Status]:checked');
    if (st.length == 1) c += 'n_Status_I_=_' + st[0].value + '§';
    return c;
}
function act(n) { if (n == 1) grid.load(condition(), 1); else if (n == 2) { document.getElementById('paramForm').reset(); grid.load(condition(), 1); } else if (n == 3) go('PreChooseDetail.aspx'); }
function doEdit(id) { go('PreChooseDetail.aspx?ID=' + id); }
function doView(id) { go('PreChooseDetail.aspx?ID=' + id + '&View=1'); }
function doPreChoose(id) { go('PreChooseDetail.aspx?FromID=' + id); }
function doDelete(id) { if (confirm('撤销该记录？')) { alert(answer(L.Delete(String(id))).text); grid.load(null, 1); } }
toolbar(<%= Toolbar_Top %>, 'act');
grid.load(condition(), 1);
</script>
</body>
</html>
