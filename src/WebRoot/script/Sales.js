// 墓园销售页面共用：工具栏、取值、"键∝值§" 串、"键=值§" 记录、查询串参数
function toolbar(items, act) {
    var h = '';
    for (var i = 0; i < items.length; i++) h += '<input type="button" id="' + items[i][0] + '" value="' + items[i][2] + '" onclick="' + act + '(' + items[i][1] + ')" /> ';
    document.getElementById('toolbar').innerHTML = h;
}
function $v(id) { var e = document.getElementById(id); return e ? String(e.value).replace(/[§∝]/g, '') : ''; }
function $s(id, v) { var e = document.getElementById(id); if (e) e.value = v == null ? '' : v; }
function kv(names) { var s = ''; for (var i = 0; i < names.length; i++) s += names[i] + '∝' + $v(names[i]) + '§'; return s; }
function record(s) { var o = {}, a = String(s || '').split('§'); for (var i = 0; i < a.length; i++) { var k = a[i].indexOf('='); if (k > 0) o[a[i].substr(0, k)] = a[i].substr(k + 1); } return o; }
function fill(o, names) { for (var i = 0; i < names.length; i++) $s(names[i], o[names[i]]); }
function qs(name) { var m = new RegExp('[?&]' + name + '=([^&]*)', 'i').exec(location.search); return m ? decodeURIComponent(m[1]) : ''; }
function answer(r) { var v = String(r.value || ''), k = v.indexOf('|'); return { code: k < 0 ? v : v.substr(0, k), text: k < 0 ? '' : v.substr(k + 1) }; }
function go(url) { location.href = url; }
function ReadNegotiationDetails(nid) { go('NegotiationDetail.aspx?ID=' + nid); }
function doPreBuy(nid, houseId) { go('PreBuyDetail.aspx?NID=' + nid + '&HouseID=' + houseId); }
function doTombBuy(nid, houseId) { go('TombBuyDetail.aspx?NID=' + nid + '&HouseID=' + houseId); }
// 洽谈(GetCustomerNegotiationListByName 的 XML)填入下拉框 sel
function negotiations(xml, sel) {
    var doc = new DOMParser().parseFromString(unescape(xml), 'text/xml'), items = doc.getElementsByTagName('Item'), h = '';
    for (var i = 0; i < items.length; i++) {
        var t = function (n) { var e = items[i].getElementsByTagName(n)[0]; return e ? e.textContent : ''; };
        if (t('NegotiationID') != '0') h += '<option value="' + t('NegotiationID') + '">' + t('BusinessID') + ' ' + t('CustomerName') + ' ' + t('NegotiationContent') + '</option>';
    }
    document.getElementById(sel).innerHTML = h;
}
// 房产选择页点选墓位后调用本页的 HouseSelected(编号, 全称, 类别)
function pickHouse() { window.open('../../PublicInfo/OfficeManagement/ShowSelect/HouseSelect.aspx', 'HouseSelect', 'width=420,height=560,scrollbars=yes'); }
