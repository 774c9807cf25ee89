// 购墓合同页(TombBuyDetail)与合同变更页(ContractChangeDetail)：选洽谈与墓位、墓型价格、收费、折扣、保存、审核与打印
// 页面先定义 P(本页的 Ajax 类)、CurrDate、UserID、DisRate、DiscountApproveUserID、HasContractReview
var ID = param('ID'), Action = param('Action'), Old = {};
var Fields = ['NegotiationID', 'CustomerID', 'RoomPatternID', 'ContractID', 'ContractDate', 'ShouldChargeDate', 'Emptor', 'EmptorPhone', 'EmptorAddress',
    'TombPrice', 'DiscountRate', 'DiscountApproveUserID', 'EarnestSum', 'MaintenanceFee', 'MaintenanceYears', 'CouponsNo', 'CouponsSum', 'ContractUserID', 'Remark'];
function param(n) { var m = new RegExp('[?&]' + n + '=([^&]*)').exec(location.search); return m ? decodeURIComponent(m[1]) : ''; }

function findCustomer() {
    var doc = parseXml(P.GetCustomerNegotiationListByName($s('CName').value).value), items = doc.getElementsByTagName('Item'), html = [];
    for (var i = 0; i < items.length; i++) {
        var it = items[i], nid = xmlText(it, 'NegotiationID');
        if (nid == '0') continue;
        html.push('<label><input type="radio" name="rdoN" onclick="pickNegotiation(\'' + nid + '\',\'' + xmlText(it, 'ID') + '\',\'' + xmlText(it, 'CustomerName') + '\',\''
            + xmlText(it, 'MobilePhone') + '\',\'' + xmlText(it, 'MailAddress') + '\')" />' + xmlText(it, 'BusinessID') + ' ' + xmlText(it, 'CustomerName') + ' ' + xmlText(it, 'NegotiationContent') + '</label><br />');
    }
    $s('negotiations').innerHTML = html.length ? html.join('') : '没有该客户未成交的洽谈。';
}

function pickNegotiation(nid, cid, name, phone, address) {
    $s('NegotiationID').value = nid; $s('CustomerID').value = cid;
    $s('Emptor').value = name; $s('EmptorPhone').value = phone; $s('EmptorAddress').value = address;
    var items = parseXml(P.GetChooseListByNID(nid).value).getElementsByTagName('Item'), sel = $s('HouseID');
    sel.options.length = 0;
    for (var i = 0; i < items.length; i++) sel.options.add(new Option(xmlText(items[i], 'HouseName'), xmlText(items[i], 'HouseID')));
    houseChanged();
}

function houseChanged() {
    var house = $s('HouseID').value;
    $s('patterns').innerHTML = house ? unescape(P.GetRoomPatternList2(house, $s('NegotiationID').value, $s('RoomPatternID').value).value) : '';
    var r = document.querySelector('input[name=rdoRoomPattern]:checked');
    if (r) setPriceForRoomPattern(r.value);
}

function setPriceForRoomPattern(pid) {
    $s('RoomPatternID').value = pid;
    $s('TombPrice').value = $s('lblRoomPatternPrice_' + pid).innerHTML;
    calc();
}

// 收费：每行 [收费标准ID, 名称, 数量, 单价, 折扣]
function addCharges(list) {
    for (var i = 0; i < list.length; i++) addCharge(list[i][0], list[i][2], 1, list[i][6], 100);
    calc();
}
function addCharge(id, name, amount, price, discount) {
    var tr = $s('charges').insertRow(-1);
    tr.setAttribute('data-id', id);
    tr.innerHTML = '<td>' + name + '</td><td><input size="5" value="' + amount + '" onchange="calc()" /></td><td><input size="8" value="' + price
        + '" onchange="calc()" /></td><td><input size="5" value="' + discount + '" onchange="calc()" /></td><td><a href="#" onclick="this.parentNode.parentNode.remove();calc();return false;">删除</a></td>';
}
function chargeString() {
    var rows = $s('charges').rows, s = '';
    for (var i = 1; i < rows.length; i++) {
        var v = rows[i].getElementsByTagName('input');
        s += rows[i].getAttribute('data-id') + ',' + v[0].value + ',' + v[1].value + ',' + v[2].value + ';';
    }
    return s;
}

function num(id) { return parseFloat($s(id).value) || 0; }
function round2(x) { return Math.round(x * 100) / 100; }
// 合同金额的预览，与保存时服务端的算法相同
function calc() {
    var sum = round2(num('TombPrice') * num('DiscountRate') / 100) + num('MaintenanceFee') - num('CouponsSum'), rows = $s('charges').rows;
    for (var i = 1; i < rows.length; i++) {
        var v = rows[i].getElementsByTagName('input');
        sum += round2((parseFloat(v[0].value) || 0) * (parseFloat(v[1].value) || 0) * (parseFloat(v[2].value) || 0) / 100);
    }
    $s('ActualChargeSum').innerHTML = round2(sum);
}

function checkCoupons() {
    var s = P.GetCouponsInfo ? P.GetCouponsInfo($s('CouponsNo').value).value : '';
    var list = s ? JSON.parse(s) : [];
    $s('CouponsSum').value = list.length ? list[0].FaceValue : 0;
    if (!list.length && $s('CouponsNo').value) alert('优惠券不可用！');
    calc();
}

function record() {
    var s = 'ID∝' + ID + '§HouseID∝' + $s('HouseID').value + '§DepartmentID∝' + $s('Department').value + '§Charges∝' + chargeString() + '§';
    for (var i = 0; i < Fields.length; i++) s += Fields[i] + '∝' + $s(Fields[i]).value + '§';
    return s;
}

function load(id) {
    var rec = splitRecord(P.GetTombBuy(id).value);
    Old = rec; ID = id; $s('TID').value = id;
    for (var i = 0; i < Fields.length; i++) $s(Fields[i]).value = rec[Fields[i]] || '';
    $s('CName').value = rec.CustomerName || '';
    $s('Department').value = rec.DepartmentID;
    var sel = $s('HouseID'); sel.options.length = 0; sel.options.add(new Option(rec.HouseName, rec.HouseID));
    houseChanged();
    $s('TombPrice').value = rec.TombPrice;
    var rows = $s('charges').rows;
    while (rows.length > 1) $s('charges').deleteRow(1);
    var c = (rec.Charges || '').split(';');
    for (var k = 0; k < c.length; k++) { var f = c[k].split(','); if (f.length > 4) addCharge(f[0], f[4], f[1], f[2], f[3]); }
    calc();
    $s('state').innerHTML = '合同金额(已保存)：' + rec.ActualChargeSum + '　审核：' + ({ '0': '待提交', '1': '已提交', '2': '已审核' }[rec.IsSubmitCheck] || '') + (rec.IsCanceled == '1' ? '　无效' : '');
    $s('btnCheck').style.display = $s('btnBack').style.display = Action == 'check' && rec.IsSubmitCheck == '1' && HasContractReview == '1' ? '' : 'none';
    $s('prints').style.display = '';
}

function review(ok) {
    var C = WebRoot.MausoleumManagement.Sales.ContractCheckList;
    answer(ok ? C.Check(ID) : C.UnSubmitCheck(ID), function () { load(ID); if (window.opener && window.opener.grid) window.opener.grid.load(); });
}

window.onload = function () {
    if (ID) load(ID);
    else { $s('ContractDate').value = CurrDate; $s('DiscountRate').value = DisRate; $s('ContractUserID').value = UserID; $s('DiscountApproveUserID').value = DiscountApproveUserID; }
    // 墓位选购、预留的“购买”带来洽谈(NID)与墓位(HouseID)
    if (!ID && param('NID')) {
        var n = splitRecord(WebRoot.MausoleumManagement.Sales.NegotiationDetail.GetNegotiation(param('NID')).value);
        $s('CName').value = n.CustomerName || '';
        pickNegotiation(param('NID'), n.CustomerID, n.CustomerName, n.MobilePhone, n.Address);
        $s('HouseID').value = param('HouseID');
        houseChanged();
    }
    if (Action == 'view' || Action == 'check') $s('btnSave').style.display = 'none';
};
