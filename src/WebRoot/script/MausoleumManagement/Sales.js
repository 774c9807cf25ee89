// 墓位销售各页的公共脚本：工具条、查询条件、列表、打开与打印
function $s(id) { return document.getElementById(id); }

// Toolbar_Top 为 [[按钮ID, 序号, 文字], ...]；actions[按钮ID] 为点击时的函数
function drawToolbar(boxId, items, actions) {
    var html = [];
    for (var i = 0; i < items.length; i++)
        html.push('<input type="button" id="' + items[i][0] + '" value="' + items[i][2] + '" /> ');
    $s(boxId).innerHTML = html.join('');
    for (var j = 0; j < items.length; j++)
        if (actions[items[j][0]]) $s(items[j][0]).onclick = actions[items[j][0]];
}

// 查询条件：带 data-c="别名_字段_类型_运算符" 的输入框给 "别名_字段_类型_运算符_值§"；
// names 为 {复选框name: "IN_别名_字段"}，勾选的值给 "IN_别名_字段_值,值§"
function buildCondition(names) {
    var c = '', inputs = document.querySelectorAll('[data-c]');
    for (var i = 0; i < inputs.length; i++)
        if (inputs[i].value != '') c += inputs[i].getAttribute('data-c') + '_' + inputs[i].value + '§';
    for (var n in names || {}) {
        var boxes = document.getElementsByName(n), v = [];
        for (var k = 0; k < boxes.length; k++) if (boxes[k].checked) v.push(boxes[k].value);
        if (v.length) c += names[n] + '_' + v.join(',') + '§';
    }
    return c;
}

function clearCondition() {
    var inputs = document.querySelectorAll('[data-c]');
    for (var i = 0; i < inputs.length; i++) inputs[i].value = '';
    var boxes = document.querySelectorAll('input[type=checkbox]');
    for (var k = 0; k < boxes.length; k++) boxes[k].checked = false;
}

// "Code|Summary" 的答复：提示并在成功时执行 ok
function answer(res, ok) {
    if (res.error) { alert(res.error.Message); return; }
    var p = String(res.value).split('|');
    alert(p.slice(1).join('|'));
    if (p[0] == '0' && ok) ok();
}

function openPage(url) { window.open(url, '_blank', 'width=1000,height=700,resizable=yes,scrollbars=yes'); }

// 打印页以表单字段 TID 取合同
function postTid(url, tid) {
    var f = document.createElement('form');
    f.method = 'post'; f.action = url; f.target = '_blank';
    var i = document.createElement('input');
    i.type = 'hidden'; i.name = 'TID'; i.value = tid;
    f.appendChild(i); document.body.appendChild(f); f.submit(); document.body.removeChild(f);
}

// "键=值§键=值" 转为对象
function splitRecord(s) {
    var o = {}, items = String(s || '').split('§');
    for (var i = 0; i < items.length; i++) {
        var k = items[i].indexOf('=');
        if (k > 0) o[items[i].substring(0, k)] = items[i].substring(k + 1);
    }
    return o;
}

function parseXml(s) { return new DOMParser().parseFromString(unescape(s), 'text/xml'); }
function xmlText(item, tag) { var e = item.getElementsByTagName(tag)[0]; return e ? e.textContent : ''; }
