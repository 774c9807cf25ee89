<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Coupons.CouponsBatchAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>批量发放优惠券</title>
<style>body { font:13px sans-serif; margin:4px; } td { padding:2px 6px; }</style>
<script type="text/javascript" src="../../script/Sales.js"></script>
</head>
<body>
<form id="form1" runat="server">
<div id="toolbar"></div>
<table>
<tr><td>推介人(姓名或渠道编号)</td><td><input id="sIntro" /> <input type="button" id="btnFind" value="查找" onclick="findIntro()" /> <select id="IntroduceID"></select></td></tr>
<tr><td>面值</td><td><input id="FaceValue" /></td></tr>
<tr><td>每张可用次数</td><td><input id="Number" value="1" /></td></tr>
<tr><td>有效期</td><td><input type="date" id="BeginValidDate" /> 至 <input type="date" id="EndValidDate" /></td></tr>
<tr><td>备注</td><td><input id="Remark" size="40" /></td></tr>
<tr><td>优惠券编号<br />(每行一个，可从表格粘贴)</td><td><textarea id="CouponsNos" rows="10" cols="30"></textarea></td></tr>
</table>
</form>
<script type="text/javascript">
var P = webroot.MausoleumManagement.Coupons.CouponsBatchAdd;
function findIntro() {
    var x = new XMLHttpRequest(); x.open('POST', '/ajaxpro/webroot.MausoleumManagement.Coupons.ChannelsManage,WebRoot.ashx', false);
    x.setRequestHeader('X-AjaxPro-Method', 'GetIntroduce'); x.send(JSON.stringify({ PageSize: 100, CurrentPage: 1, channelsId: $v('sIntro') || ' ' }));
    var doc = new DOMParser().parseFromString(unescape(JSON.parse(x.responseText).value), 'text/xml'), items = doc.getElementsByTagName('Item'), h = '';
    for (var i = 0; i < items.length; i++) {
        var t = function (n) { var e = items[i].getElementsByTagName(n)[0]; return e ? e.textContent : ''; };
        var id = /editIntroduce\((\d+)/.exec(t('Action'))[1];
        h += '<option value="' + id + '">' + t('UserName') + ' ' + t('ChannelsNo') + ' ' + t('ChannelsName') + '</option>';
    }
    document.getElementById('IntroduceID').innerHTML = h;
}
function act(n) {
    if (n == 1) { var a = answer(P.Import(kv(['IntroduceID', 'FaceValue', 'Number', 'BeginValidDate', 'EndValidDate', 'Remark']) + 'CouponsNos∝' + document.getElementById('CouponsNos').value + '§')); alert(a.text); if (a.code == '0') go('CouponsSend.aspx'); }
    else go('CouponsSend.aspx');
}
toolbar(<%= Toolbar_Top %>, 'act');
findIntro();
</script>
</body>
</html>
