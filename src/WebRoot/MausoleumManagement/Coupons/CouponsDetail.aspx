<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Coupons.CouponsDetail" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>优惠券</title>
<style>body { font:13px sans-serif; margin:4px; } td { padding:2px 6px; border-bottom:1px solid #ddd; }</style>
<script type="text/javascript" src="../../script/Sales.js"></script>
</head>
<body>
<form id="form1" runat="server"></form>
<table id="info"></table>
<input type="button" id="btnSubmitCheck" value="提交审核" onclick="doCheck(1)" style="display:none" />
<input type="button" id="btnApprove" value="批准" onclick="doCheck(2)" style="display:none" />
<input type="button" id="btnBack" value="返回" onclick="go('CouponsSend.aspx')" />
<script type="text/javascript">
var P = webroot.MausoleumManagement.Coupons.CouponsDetail;
var labels = { CouponsNo: '优惠券编号', ChannelsName: '渠道', IntroduceName: '推介人', MobilePhone: '手机', FaceValue: '面值', Number: '张数', BeginValidDate: '有效期自', EndValidDate: '有效期至', SendDate: '发放日期', ManageUserName: '发放人', Remark: '备注', CheckStatus: '状态' };
function show() {
    var r = JSON.parse(P.GetCoupons(qs('ID')).value || '[]')[0] || {}, h = '';
    for (var k in labels) h += '<tr><td>' + labels[k] + '</td><td id="v' + k + '">' + (r[k] == null ? '' : String(r[k]).replace('T00:00:00', '')) + '</td></tr>';
    document.getElementById('info').innerHTML = h;
    document.getElementById('btnSubmitCheck').style.display = r.IsSubmitCheck == 0 ? '' : 'none';
    document.getElementById('btnApprove').style.display = r.IsSubmitCheck == 1 ? '' : 'none';
}
function doCheck(step) { alert(P.DoCheckAction(qs('ID'), String(step)).value == 'true' ? '操作成功！' : '操作失败！'); show(); }
show();
</script>
</body>
</html>
