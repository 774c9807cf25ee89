<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Coupons.CouponsSend" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>优惠券发放</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
</head>
<body>
<form id="form1" runat="server">
<div id="toolbar"></div>
优惠券编号 <input id="sNo" /> 推介人 <input id="sIntro" /> 状态 <select id="sCheck"><option value="">全部</option><option value="0">新建</option><option value="1">已提交审核</option><option value="2">已批准</option></select>
<input type="button" id="btnSubmitCheck" value="提交审核" onclick="check(1)" /> <input type="button" id="btnApprove" value="批准" onclick="check(2)" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var P = webroot.MausoleumManagement.Coupons.CouponsSend;
var grid = new Grid('grid', P.Query, ['', '序号', '优惠券编号', '发放人', '渠道', '推介人', '手机', '面值', '张数', '有效期', '发放日期', '备注', '操作'], 20);
function condition() {
    var c = '';
    if ($v('sNo')) c += 'a_CouponsNo_S_like_' + $v('sNo') + '§';
    if ($v('sIntro')) c += 'i_UserName_S_like_' + $v('sIntro') + '§';
    if ($v('sCheck')) c += 'a_IsSubmitCheck_I_=_' + $v('sCheck') + '§';
    return c;
}
// 勾选的行(值为 ID|IsSubmitCheck)中处于上一步的提交审核(1)或批准(2)
function check(step) {
    var boxes = document.getElementsByName('cbxId'), ids = [];
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked && boxes[i].value.split('|')[1] == step - 1) ids.push(boxes[i].value.split('|')[0]);
    if (!ids.length) return alert(step == 1 ? '请勾选新建的优惠券！' : '请勾选已提交审核的优惠券！');
    alert(P.SubmitCheck(ids.join(','), String(step)).value == 'true' ? '操作成功！' : '操作失败！');
    grid.load(null, null);
}
var UserPointAdd = { doView: function (id) { go('CouponsDetail.aspx?ID=' + id); } };
function act(n) { if (n == 1) grid.load(condition(), 1); else if (n == 2) { document.getElementById('form1').reset(); grid.load('', 1); } else if (n == 4) go('CouponsBatchAdd.aspx'); }
toolbar(<%= Toolbar_Top %>, 'act');
grid.load('', 1);
</script>
</body>
</html>
