<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>陵园业务流程</title>
<style>body{font:13px sans-serif} td{padding:3px 6px} .p{display:none}</style>
<script type="text/javascript">
// 陵园业务表单(换墓申请、退墓申请、墓位施工单、墓型施工单、落葬单)：发起(?pn=&TombBuyID=)、处理(?tid=&pid=)、查看(?tid=)；
// 合同、墓位、单号经 XMLCall.aspx 取得与检查，数据经 DataProvider.aspx 读取、Post.aspx 提交(同意、拒绝也经 Post.aspx，业务单据随之改状态)
var root = '<%= ResolveUrl("~/") %>';
var q = {}; location.search.substring(1).split('&').forEach(function (p) { var kv = p.split('='); if (kv[0]) q[kv[0]] = decodeURIComponent((kv[1] || '').replace(/\+/g, ' ')); });
var forms = {
    '换墓申请': ['Lmgl_Charge_ChangeTomb', 'Title,TombBuyID,ContractID,CustomerName,HouseName,ActualChargeSum,NewHouseID,NewActualChargeSum'],
    '退墓申请': ['Lmgl_Charge_QuitTomb', 'Title,TombBuyID,ContractID,CustomerName,HouseName,PaidChargeSum,PaidEarnestSum,ChargeSum'],
    '墓位施工单': ['Lmgl_BPM_TombConstruction', 'Title,OrderID,TombBuyID,ContractID,ContractDate,Proposer,ContactPhone,TombAddress,CustomerUserName,TombDesign,TombPattern,ConstructionContent,TotalMoney,Remark'],
    '墓型施工单': ['Lmgl_BPM_TombPatternConstruction', 'Title,OrderID,TombBuyID,ContractID,ContractDate,Proposer,ContactPhone,TombAddress,CustomerUserName,TombDesign,TombPattern,Remark'],
    '落葬单': ['Lmgl_BPM_Bury', 'Title,OrderID,TombBuyID,ContractID,ContractDate,Proposer,ContactPhone,TombAddress,BuryUsers,BuryDate,BuryContent']
};
var pn = q.pn, table, fields;
function $(id) { return document.getElementById(id); }
function esc(s) { return String(s).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;'); }
function send(url, body, type) { var x = new XMLHttpRequest(); x.open('POST', root + url, false); if (type) x.setRequestHeader('Content-Type', type); x.send(body); return x.responseText; }
function provider(param) { return new DOMParser().parseFromString(send('BPMSite/DataProvider.aspx', '<Param>' + param + '</Param>', 'text/xml'), 'text/xml'); }
function xmlCall(func, args) { return send('BPMSite/Forms/XMLCall.aspx?CallFunc=' + func + '&' + args, ''); }
function json(func, args) { return eval(xmlCall(func, args)); }
function show() { fields.forEach(function (f) { $('r_' + f).style.display = 'table-row'; }); }
function load() {
    var mode = q.pid ? 'process' : q.pn ? 'post' : 'read';
    $(mode).style.display = '';
    var doc = q.pid ? provider('<Method>GetFormProcessData</Method><PID>' + q.pid + '</PID>') : q.tid ? provider('<Method>GetFormReadData</Method><TID>' + q.tid + '</TID>') : null;
    for (var n in forms) if (doc ? doc.querySelector(forms[n][0]) : n == pn) pn = n;
    if (!forms[pn]) { document.body.innerHTML = '未知流程'; return; }
    table = forms[pn][0]; fields = forms[pn][1].split(',');
    document.title = $('h').innerHTML = esc(pn);
    show();
    if (doc) fields.forEach(function (f) { var n = doc.querySelector(table + ' Data Row ' + f); if (n) $(f).value = n.textContent; });
    if (mode != 'post') fields.forEach(function (f) { $(f).readOnly = true; });
    else {
        $('Title').value = pn;
        if ($('OrderID') && fields.indexOf('OrderID') >= 0) $('OrderID').value = xmlCall('CreateOrderId', '');
        if (q.TombBuyID) { $('TombBuyID').value = q.TombBuyID; setContract(); }
        $('search').style.display = '';
    }
    if (pn == '落葬单' && $('TombBuyID').value) listBury();
    if (q.tid) $('state').innerHTML = '<a href="' + root + 'BPMSite/Common/TaskState.aspx?tid=' + q.tid + '">任务状态</a>';
    if (q.tid) {
        var f = document.forms.print, page = { '墓位施工单': 'PrintTombConstruction.aspx', '落葬单': 'PrintTombBury.aspx' }[pn] || 'PrintForm.aspx';
        f.action = root + 'BPMSite/Print/' + page; f.taskid.value = q.tid; f.hdnPrintBookmark.value = fields.join(',');
        f.hdnCommentBookmark.value = { '墓位施工单': '工程确认,完工', '墓型施工单': '工程确认,完工', '落葬单': '确认,完成' }[pn] || '审批'; f.style.display = '';
    }
}
// 按申报人查合同(SearchProposerList)，选中后填入合同信息
function searchProposer() {
    var rows = json('SearchProposerList', 'ProposerName=' + encodeURIComponent($('ProposerName').value)), html = '';
    if (rows.TombBuyID == '-1') { $('proposers').innerHTML = '没有找到'; return; }
    rows.forEach(function (r) { html += '<div><a href="javascript:pick(' + r.ID + ')">' + esc(r.ContractID + ' ' + r.CustomerName + ' ' + r.HouseName) + '</a></div>'; });
    $('proposers').innerHTML = html;
}
function pick(id) { $('TombBuyID').value = id; $('proposers').innerHTML = ''; setContract(); }
function setContract() {
    var id = encodeURIComponent($('TombBuyID').value), r;
    if (pn == '换墓申请') r = json('SetContractInfoForChangeTomb', 'TombBuyID=' + id);
    else if (pn == '退墓申请') r = json('SetContractInfo', 'TombBuyID=' + id);
    else r = json('SetConstructionTombInfo', 'TombBuyID=' + id);
    if (r.TombBuyID == '-1') { alert('该合同不能办理' + pn + '。'); $('TombBuyID').value = ''; return; }
    fields.forEach(function (f) { if (r[f] != null && f != 'Title' && f != 'OrderID') $(f).value = r[f]; });
    if (pn == '退墓申请') $('ChargeSum').value = (parseFloat(r.PaidChargeSum || 0) + parseFloat(r.PaidEarnestSum || 0)).toFixed(2);
    if (pn == '落葬单') { $('BuryUsers').value = r.CustomerUserName || ''; listBury(); }
}
// 换墓：新墓位的户型与价格(GetRoomPatternList)，选中的价格为新金额
function listPattern() { $('patterns').innerHTML = xmlCall('GetRoomPatternList', 'HouseID=' + encodeURIComponent($('NewHouseID').value)); }
function setPriceForRoomPattern(id) {
    var r = json('GetRoomPatternName', 'HouseID=' + encodeURIComponent($('NewHouseID').value) + '&RoomPatternID=' + encodeURIComponent(id));
    if (r.RoomPatternID != '-1') $('NewActualChargeSum').value = r.TombPrice;
}
function listBury() {
    var rows = json('SearchBuryInfo', 'TombBuyID=' + encodeURIComponent($('TombBuyID').value)), html = '';
    if (rows.length) rows.forEach(function (r) { html += '<div>' + esc(r.OrderID + ' ' + r.SingleUserName + ' ' + r.BuryDate) + '</div>'; });
    $('buries').innerHTML = html || '无';
}
function check() {
    var id = encodeURIComponent($('TombBuyID').value);
    if (!$('TombBuyID').value) return '请选择合同。';
    if (pn == '换墓申请') {
        if (json('JudgeContractStatus', 'TombBuyID=' + id).ChangeTombID != '0') return '该合同正在换墓。';
        var s = json('JudgeRoomStatus', 'HouseID=' + encodeURIComponent($('NewHouseID').value)).RoomStatusName;
        if (s != '可售') return '新墓位' + s + '，不能换墓。';
    }
    if (pn == '退墓申请') { var t = json('JudgeContractStatusForQuit', 'TombBuyID=' + id).QuitTombID; if (t != '' && t != '0') return '该合同已有退墓申请。'; }
    return '';
}
function post(method) {
    var e = method == 'Submit' && !q.pid ? check() : '';
    if (e) { alert(e); return; }
    var data = '<' + table + '>' + fields.map(function (f) { return '<' + f + '>' + esc($(f).value) + '</' + f + '>'; }).join('') + '</' + table + '>';
    var xml = '<XForm><Header><Method>' + method + '</Method><PID>' + (q.pid || '') + '</PID><ProcessName>' + esc(q.pn || '') + '</ProcessName><DraftGuid></DraftGuid>'
        + '<UploadFileGuid></UploadFileGuid><Comment>' + esc($('Comment').value) + '</Comment></Header><FormData>' + data + '</FormData></XForm>';
    var doc = new DOMParser().parseFromString(send('BPMSite/Post.aspx', xml, 'text/xml'), 'text/xml'), result = doc.documentElement;
    if (result.getAttribute('Type') != 'success') { alert(result.textContent); return; }
    alert(method == 'Reject' ? '已拒绝' : q.pid ? '已同意' : '已提交，流水号' + doc.querySelector('SN').textContent);
    location.href = root + 'BPMSite/TaskList/Default.aspx';
}
</script>
</head>
<body onload="load()">
<h3 id="h"></h3>
<div id="search" style="display:none">申报人 <input id="ProposerName" /> <button type="button" onclick="searchProposer()">查合同</button><div id="proposers"></div></div>
<table>
<tr id="r_Title" class="p"><td>标题</td><td><input id="Title" size="40" /></td></tr>
<tr id="r_OrderID" class="p"><td>单号</td><td><input id="OrderID" readonly="readonly" /></td></tr>
<tr id="r_TombBuyID" class="p"><td>合同ID</td><td><input id="TombBuyID" size="6" onchange="setContract()" /></td></tr>
<tr id="r_ContractID" class="p"><td>合同编号</td><td><input id="ContractID" readonly="readonly" /></td></tr>
<tr id="r_ContractDate" class="p"><td>合同日期</td><td><input id="ContractDate" readonly="readonly" /></td></tr>
<tr id="r_CustomerName" class="p"><td>购买人</td><td><input id="CustomerName" readonly="readonly" /></td></tr>
<tr id="r_Proposer" class="p"><td>申请人</td><td><input id="Proposer" /></td></tr>
<tr id="r_ContactPhone" class="p"><td>联系电话</td><td><input id="ContactPhone" /></td></tr>
<tr id="r_HouseName" class="p"><td>墓位</td><td><input id="HouseName" size="30" readonly="readonly" /></td></tr>
<tr id="r_TombAddress" class="p"><td>墓位</td><td><input id="TombAddress" size="30" readonly="readonly" /></td></tr>
<tr id="r_CustomerUserName" class="p"><td>使用人</td><td><input id="CustomerUserName" /></td></tr>
<tr id="r_TombDesign" class="p"><td>墓式</td><td><input id="TombDesign" /></td></tr>
<tr id="r_TombPattern" class="p"><td>墓型</td><td><input id="TombPattern" /></td></tr>
<tr id="r_ActualChargeSum" class="p"><td>原金额</td><td><input id="ActualChargeSum" readonly="readonly" /></td></tr>
<tr id="r_NewHouseID" class="p"><td>新墓位ID</td><td><input id="NewHouseID" size="6" onchange="listPattern()" /><div id="patterns"></div></td></tr>
<tr id="r_NewActualChargeSum" class="p"><td>新金额</td><td><input id="NewActualChargeSum" /></td></tr>
<tr id="r_PaidChargeSum" class="p"><td>已收墓款</td><td><input id="PaidChargeSum" readonly="readonly" /></td></tr>
<tr id="r_PaidEarnestSum" class="p"><td>已收定金</td><td><input id="PaidEarnestSum" readonly="readonly" /></td></tr>
<tr id="r_ChargeSum" class="p"><td>应退金额</td><td><input id="ChargeSum" /></td></tr>
<tr id="r_ConstructionContent" class="p"><td>施工内容</td><td><textarea id="ConstructionContent" cols="40" rows="3"></textarea></td></tr>
<tr id="r_TotalMoney" class="p"><td>金额</td><td><input id="TotalMoney" /></td></tr>
<tr id="r_BuryUsers" class="p"><td>落葬人</td><td><input id="BuryUsers" size="30" /> 已落葬：<span id="buries"></span></td></tr>
<tr id="r_BuryDate" class="p"><td>落葬日期</td><td><input id="BuryDate" type="date" /></td></tr>
<tr id="r_BuryContent" class="p"><td>落葬内容</td><td><textarea id="BuryContent" cols="40" rows="3"></textarea></td></tr>
<tr id="r_Remark" class="p"><td>备注</td><td><textarea id="Remark" cols="40" rows="2"></textarea></td></tr>
<tr><td>意见</td><td><input id="Comment" size="40" /></td></tr>
</table>
<div id="post" style="display:none"><button type="button" onclick="post('Submit')">提交</button></div>
<div id="process" style="display:none"><button type="button" onclick="post('Approve')">同意</button> <button type="button" onclick="post('Reject')">拒绝</button>
<button type="button" onclick="location.href = root + 'BPMSite/Common/RecedeBackSelStep.aspx?pid=' + q.pid">退回</button></div>
<div id="read" style="display:none"></div>
<div id="state"></div>
<form id="print" method="post" target="_blank" style="display:none"><input type="hidden" name="taskid" /><input type="hidden" name="hdnTemplate" value="" />
<input type="hidden" name="hdnPrintBookmark" /><input type="hidden" name="hdnCommentBookmark" /><button type="submit">打印</button></form>
</body>
</html>
