<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.NegotiationList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>意向洽谈</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; } label { margin-right:8px; }</style>
</head>
<body>
<form id="paramForm" runat="server">
归口部门 <select id="Department" runat="server"><option value="">全部</option></select>
客户 <input id="sCustomerName" /> 洽谈日期 <input id="sBeginDate" size="10" /> 至 <input id="sEndDate" size="10" />
</form>
<div id="toolbar"></div>
<div id="grid"></div>
<script type="text/javascript">
var L = WebRoot.MausoleumManagement.Sales.NegotiationList;
var grid = new Grid('grid', L.Query, ['', '洽谈日期', '客户', '洽谈内容', '状态', '是否有效', '客户来源', '业务员', '经办人', '操作'], 20);
function condition() {
    var c = '';
    if ($v('Department')) c += 'a_DepartmentID_I_=_' + $v('Department') + '§';
    if ($v('sCustomerName')) c += 'c_CustomerName_S_like_' + $v('sCustomerName') + '§';
    if ($v('sBeginDate')) c += 'a_BusinessDate_D_>=_' + $v('sBeginDate') + '§';
    if ($v('sEndDate')) c += 'a_BusinessDate_D_<=_' + $v('sEndDate') + '§';
    return c;
}
function act(n) { if (n == 1) grid.load(condition(), 1); else if (n == 2) { document.getElementById('paramForm').reset(); $s('sCustomerName', ''); grid.load('', 1); } else if (n == 3) go('NegotiationDetail.aspx'); }
function doEdit(id) { go('NegotiationDetail.aspx?ID=' + id); }
function doView(id) { go('NegotiationDetail.aspx?ID=' + id + '&View=1'); }
function doDelete(id) {
    if (!confirm('将该洽谈标记为流失？')) return;
    var r = answer(L.Delete(String(id)));
    if (r.code != '1') { alert(r.text); return; }
    go('LoseReason.aspx?ID=' + id);
}
toolbar(<%= Toolbar_Top %>, 'act');
grid.load('', 1);
</script>
</body>
</html>
