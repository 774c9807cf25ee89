<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.PreBuyList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓位预定</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="paramForm" runat="server">
部门 <select id="Department" runat="server"><option value="">全部</option></select>
客户 <input id="sCustomerName" /> 墓位 <input id="sHouseName" /><br />
销售状态 <asp:PlaceHolder id="holder" runat="server" /> 收款状态 <asp:PlaceHolder id="holderPaidStatus" runat="server" />
</form>
<div id="toolbar"></div>
<div id="grid"></div>
<script type="text/javascript">
document.getElementById('Department').add(new Option('全部', '', true, true), 0);
var L = WebRoot.MausoleumManagement.Sales.PreBuyList;
var grid = new Grid('grid', L.Query, ['', '洽谈编号', '洽谈日期', '购买人', '使用人', '墓位', '墓位状态', '收款状态', '审核', '是否有效', '业务员', '经办人', '审核人', '操作'], 20);
function condition() {
    var c = 'A_IsObligate_I_=_1§';
    if ($v('Department')) c += 'A_DepartmentID_I_=_' + $v('Department') + '§';
    if ($v('sCustomerName')) c += 'C_CustomerName_S_like_' + $v('sCustomerName') + '§';
    if ($v('sHouseName')) c += 'H_HouseName_S_like_' + $v('sHouseName') + '§';
    var st = document.querySelectorAll('input[name=Status]:checked'), ps = document.querySelectorAll('input[name=PaidStatus]:checked');
    if (st.length == 1) c += 'N_Status_I_=_' + st[0].value + '§';
    if (ps.length == 1) c += 'A_PaidStatus_I_=_' + ps[0].value + '§';
    return c;
}
function act(n) { if (n == 1) grid.load(condition(), 1); else if (n == 2) { document.getElementById('paramForm').reset(); grid.load(condition(), 1); } else if (n == 3) go('PreBuyDetail.aspx'); }
function doEdit(id) { go('PreBuyDetail.aspx?ID=' + id); }
function doView(id) { go('PreBuyDetail.aspx?ID=' + id + '&View=1'); }
function doDelete(id) { if (confirm('删除该预定？')) { alert(answer(L.Delete(String(id))).text); grid.load(null, 1); } }
function doSubmitCheck(id) { if (confirm('提交审核？')) { alert(answer(L.SubmitCheck(String(id))).text); grid.load(null, 1); } }
function doTombBuy(id) { go('TombBuyDetail.aspx?PreBuyID=' + id); }
function doAddEarnest(id) { go('PreBuyDetail.aspx?ID=' + id + '&Action=Earnest'); }
function doArtChange(id) { go('PreBuyDetail.aspx?ID=' + id + '&Action=ArtChange'); }
toolbar(<%= Toolbar_Top %>, 'act');
grid.load(condition(), 1);
</script>
</body>
</html>
