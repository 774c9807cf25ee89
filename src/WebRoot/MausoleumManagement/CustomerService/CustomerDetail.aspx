<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.CustomerService.CustomerDetail" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>客户详细信息</title>
<style>body { font:13px sans-serif; margin:4px; } td { padding:2px 6px; } table.grid { border-collapse:collapse; margin-top:6px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
</head>
<body>
<form id="form1" runat="server">
<input type="button" id="btnPrev" value="上一个" onclick="turn(true)" /> <input type="button" id="btnNext" value="下一个" onclick="turn(false)" /> <input type="button" id="btnBack" value="返回" onclick="go('CustomerManageList.aspx')" />
<fieldset><legend>客户</legend><table>
<tr><td>姓名</td><td><input id="cCustomerName" readonly /></td><td>证件类型</td><td><select id="cIDType" runat="server" disabled></select></td><td>证件号码</td><td><input id="cIDNumber" readonly /></td></tr>
<tr><td>性别</td><td><select id="cGender" runat="server" disabled><option value="1">男</option><option value="0">女</option></select></td><td>出生日期</td><td><input id="cBirthday" readonly /></td><td>籍贯</td><td><input id="cNativePlace" readonly /></td></tr>
<tr><td>国籍</td><td><select id="cCountryID" runat="server" disabled></select></td><td>省/市/区</td><td colspan="3"><select id="cProvinceID" runat="server" disabled></select><select id="cCityID" runat="server" disabled></select><select id="cAreaID" runat="server" disabled></select></td></tr>
<tr><td>地址</td><td><input id="cAddress" readonly /></td><td>通讯地址</td><td><input id="cMailAddress" readonly /></td><td>邮编</td><td><input id="cPostCode" readonly /></td></tr>
<tr><td>电话</td><td><input id="cPhone" readonly /></td><td>手机</td><td><input id="cMobilePhone" readonly /></td><td>Email</td><td><input id="cEmail" readonly /></td></tr>
<tr><td>职业</td><td><select id="cCareer" runat="server" disabled></select></td><td>家庭年收入</td><td><select id="cFamilyIncome" runat="server" disabled></select></td><td>教育程度</td><td><select id="cEducation" runat="server" disabled></select></td></tr>
<tr><td>爱好</td><td><input id="cHobby" readonly /></td><td>介绍人</td><td><input id="cIntroducer" readonly /></td><td>备注</td><td><input id="cSummary" readonly /></td></tr>
</table></fieldset>
<fieldset><legend>使用人</legend><table>
<tr><td>去世日期</td><td><input id="cuDeathday" readonly /></td><td>墓区用途</td><td><select id="cuTombUseType" runat="server" disabled></select></td><td>是否衣冠冢</td><td><select id="cuIsCenotaph" runat="server" disabled><option value="0">否</option><option value="1">是</option></select></td></tr>
<tr><td>与墓主关系</td><td><select id="cuRelation" runat="server" disabled></select></td><td>原址</td><td><input id="cuOldAddress" readonly /></td><td>备注</td><td><input id="cuSummary" readonly /></td></tr>
</table></fieldset>
</form>
<b>洽谈与合同</b>
<div id="grid"></div>
<script type="text/javascript">
var P = webroot.MausoleumManagement.CustomerService.CustomerDetail, id = qs('ID'), type = qs('Type');
var grid = new Grid('grid', function (s, p, c) { return P.GetCustomerNegotiation(s, p, c); }, ['', '序号', '洽谈编号', '客户', '洽谈日期', '业务', '经办人'], 100);
function show() {
    var r = record(P.GetCustomerDetail(id, type).value), els = document.querySelectorAll('[id^=c]');
    for (var i = 0; i < els.length; i++) if (els[i].id in r || els[i].tagName != 'SELECT') els[i].value = r[els[i].id] || '';
    grid.load(id, 1);
}
function turn(prev) {
    var v = P.GetPrevNextPageId(qs('Condition'), prev, id).value;
    if (!v) return alert(prev ? '已是第一个客户！' : '已是最后一个客户！');
    id = v.split(',')[0]; type = v.split(',')[1]; show();
}
function doShow(nid) { openPage('../Sales/NegotiationDetail.aspx?ID=' + nid + '&Action=view'); }
show();
</script>
</body>
</html>
