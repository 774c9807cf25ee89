<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.CustomerService.CustomerManageList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>客户档案</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
</head>
<body>
<form id="form1" runat="server">
<div id="toolbar"></div>
客户姓名 <input id="sName" /> 手机 <input id="sMobile" /> 类型 <select id="sType"><option value="">全部</option><option value="10000">申请人</option><option value="01000">买受人</option><option value="00100">使用人</option><option value="01100">买受人/使用人</option></select>
</form>
<div id="grid"></div>
<script type="text/javascript">
var P = webroot.MausoleumManagement.CustomerService.CustomerManageList;
var grid = new Grid('grid', P.Query, ['', '序号', '客户姓名', '类型', '出生日期', '性别', '通讯地址', '手机', 'Email', '登记日期', '备注', '操作'], 20);
function condition() {
    var c = '';
    if ($v('sName')) c += 'a_CustomerName_S_like_' + $v('sName') + '§';
    if ($v('sMobile')) c += 'a_MobilePhone_S_like_' + $v('sMobile') + '§';
    if ($v('sType')) c += 'a_CustomerType_S_=_' + $v('sType') + '§';
    return c;
}
function doView(id, type) { go('CustomerDetail.aspx?ID=' + id + '&Type=' + type + '&Condition=' + encodeURIComponent(grid.condition)); }
function act(n) { if (n == 1) grid.load(condition(), 1); else if (n == 2) { document.getElementById('form1').reset(); grid.load('', 1); } }
toolbar(<%= TopToolbar %>, 'act');
grid.load('', 1);
</script>
</body>
</html>
