<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.NegotiationDetail" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>意向洽谈</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; } td { padding:2px 6px; }</style>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="CustomerID" />
<table>
<tr><td>客户姓名</td><td><input id="CustomerName" /> <input type="button" value="查找已有客户" onclick="findCustomer()" /> <span id="found"></span></td></tr>
<tr><td>证件</td><td><select id="cIDType" runat="server"></select> <input id="IDNumber" /> 性别 <select id="cGender" runat="server"><option value="1">男</option><option value="0">女</option></select></td></tr>
<tr><td>手机</td><td><input id="MobilePhone" /> 地址 <input id="Address" size="40" /></td></tr>
<tr><td>归口部门</td><td><select id="Department" runat="server"></select> 墓园 <select id="PrecinctID" runat="server"></select></td></tr>
<tr><td>洽谈日期</td><td><input id="BusinessDate" value="<%= CurrDate %>" size="10" /> 业务员 <%= UserName %></td></tr>
<tr><td>洽谈内容</td><td><textarea id="NegotiationContent" rows="3" cols="60"></textarea></td></tr>
</table>
<div style="display:none">
<select id="cCountryID" runat="server"></select>
<select id="cProvinceID" runat="server"></select>
<select id="cCityID" runat="server"></select>
<select id="cAreaID" runat="server"></select>
<select id="cCareer" runat="server"></select>
<select id="cFamilyIncome" runat="server"></select>
<select id="cEducation" runat="server"></select>
<select id="cuIDType" runat="server"></select>
<select id="cuGender" runat="server"></select>
<select id="cuCountryID" runat="server"></select>
<select id="cuProvinceID" runat="server"></select>
<select id="cuCityID" runat="server"></select>
<select id="cuAreaID" runat="server"></select>
<select id="cuCareer" runat="server"></select>
<select id="cuFamilyIncome" runat="server"></select>
<select id="cuEducation" runat="server"></select>
<select id="cuTombUseType" runat="server"></select>
<select id="cuIsCenotaph" runat="server"></select>
<select id="cuRelation" runat="server"></select>
</div>
</form>
<div id="bar"><input type="button" id="btnSave" value="保存" onclick="save()" /> <input type="button" value="返回" onclick="go('NegotiationList.aspx')" /></div>
<div id="links" style="display:none">
<h4>选购 <a id="aChoose" href="#">选购墓位</a></h4><div id="gChoose"></div>
<h4>预留 <a id="aObligate" href="#">预留墓位</a></h4><div id="gObligate"></div>
<h4>预定</h4><div id="gPreBuy"></div>
<h4>购买</h4><div id="gTombBuy"></div>
</div>
<script type="text/javascript">
var D = WebRoot.MausoleumManagement.Sales.NegotiationDetail, id = qs('ID');
function fields() {
    return 'CustomerID∝' + $v('CustomerID') + '§CustomerName∝' + $v('CustomerName') + '§IDType∝' + $v('cIDType') + '§IDNumber∝' + $v('IDNumber') +
        '§Gender∝' + $v('cGender') + '§MobilePhone∝' + $v('MobilePhone') + '§Address∝' + $v('Address') + '§DepartmentID∝' + $v('Department') +
        '§PrecinctID∝' + $v('PrecinctID') + '§BusinessDate∝' + $v('BusinessDate') + '§NegotiationContent∝' + $v('NegotiationContent') +
        '§BusinessUserID∝<%= UserID %>§OpUserID∝<%= UserID %>§';
}
function findCustomer() {
    var doc = new DOMParser().parseFromString(unescape(D.GetCustomerListByName($v('CustomerName')).value), 'text/xml'), it = doc.getElementsByTagName('Item')[0];
    if (!it) { $s('CustomerID', ''); document.getElementById('found').innerHTML = '新客户'; return; }
    var t = function (n) { return it.getElementsByTagName(n)[0].textContent; };
    $s('CustomerID', t('ID')); $s('cIDType', t('IDType')); $s('IDNumber', t('IDNumber')); $s('cGender', t('Gender')); $s('MobilePhone', t('MobilePhone')); $s('Address', t('Address'));
    document.getElementById('found').innerHTML = '已有客户 ' + t('CustomerID');
}
function save() {
    var r = answer(id ? D.ModifyNegotiation('ID∝' + id + '§' + fields()) : D.AddNegotiation(fields()));
    if (r.code != '1') { alert(r.text); return; }
    alert('保存成功'); if (!id) go('NegotiationDetail.aspx?ID=' + r.text);
}
function grid(box, method, heads) { var g = new Grid(box, function (ps, cp) { return method(ps, cp, id); }, heads, 10); g.load('', 1); }
if (id) {
    var o = record(D.GetNegotiation(id).value);
    fill(o, ['CustomerID', 'CustomerName', 'IDNumber', 'MobilePhone', 'Address', 'BusinessDate', 'NegotiationContent']);
    $s('cIDType', o.IDType); $s('cGender', o.Gender); $s('Department', o.DepartmentID); $s('PrecinctID', o.PrecinctID);
    if (o.Status != '1' || o.IsCanceled != '0' || qs('View') || qs('Action') == 'view') document.getElementById('btnSave').style.display = 'none';
    document.getElementById('links').style.display = '';
    document.getElementById('aChoose').href = 'ChooseDetail.aspx?NID=' + id;
    document.getElementById('aObligate').href = 'PreChooseDetail.aspx?NID=' + id;
    if ('<%= btnChoose %>' != '1' || o.IsCanceled != '0') document.getElementById('aChoose').style.display = 'none';
    if ('<%= btnObligate %>' != '1' || o.IsCanceled != '0') document.getElementById('aObligate').style.display = 'none';
    grid('gChoose', D.GetChooseListByNID, ['', '墓位', '墓位状态', '是否有效', '经办日期', '选购人']);
    grid('gObligate', D.GetPreChooseListByNID, ['', '墓位', '墓位状态', '预留时段', '是否有效', '经办日期', '预留人']);
    grid('gPreBuy', D.GetPreBuyListByNID, ['', '墓位', '墓位状态', '墓穴总价', '实收总额', '定金', '预定时段', '是否有效', '经办日期', '经办人']);
    grid('gTombBuy', D.GetTombBuyListByNID, ['', '墓位', '墓位状态', '墓穴总价', '实收总额', '定金', '是否有效', '经办日期', '经办人']);
}
function ViewChoose(cid) { go('ChooseDetail.aspx?ID=' + cid); }
function ViewPreChoose(cid) { go('PreChooseDetail.aspx?ID=' + cid); }
function ViewPreBuy(tid) { go('PreBuyDetail.aspx?ID=' + tid); }
function ViewTombBuy(tid) { go('TombBuyDetail.aspx?ID=' + tid); }
</script>
</body>
</html>
