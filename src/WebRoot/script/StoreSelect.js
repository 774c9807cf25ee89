// 仓库、物料、单据与票据选择页的客户端：查询结果([值, 文字] 对)列在 lstAllUser，选入 lstSUser；
// 确定时把已选的值与文字(逗号分隔)交给打开本窗口的页面的回调 back(ids, names)，并作为对话框的 returnValue "ids|names"。
function $s(id) { return document.getElementById(id); }

function fillList(pairs) {
    var list = $s('lstAllUser');
    list.options.length = 0;
    for (var i = 0; i < pairs.length; i++)
        if (pairs[i][0] !== '') list.options.add(new Option(pairs[i][1], pairs[i][0]));
}

// text 为 "值:文字&值:文字" 或 "值∝文字§值∝文字§"(escape 过的)
function splitPairs(text, itemSep, valueSep) {
    var items = unescape(text || '').split(itemSep), pairs = [];
    for (var i = 0; i < items.length; i++) {
        if (!items[i]) continue;
        var k = items[i].indexOf(valueSep);
        pairs.push([items[i].substring(0, k), items[i].substring(k + valueSep.length)]);
    }
    return pairs;
}

function moveItems(from, to, all) {
    var a = $s(from), b = $s(to), moving = [];
    for (var i = 0; i < a.options.length; i++) if (all || a.options[i].selected) moving.push(a.options[i]);
    for (var j = 0; j < moving.length; j++) {
        var has = false;
        for (var k = 0; k < b.options.length; k++) if (b.options[k].value == moving[j].value) has = true;
        if (has) a.removeChild(moving[j]); else b.appendChild(moving[j]);
    }
}

function returnSelected(back) {
    var o = $s('lstSUser').options, ids = [], names = [];
    for (var i = 0; i < o.length; i++) { ids.push(o[i].value); names.push(o[i].text); }
    returnValues(back, ids.join(','), names.join(','));
}

function returnValues(back) {
    var args = Array.prototype.slice.call(arguments, 1);
    var target = window.opener || (window.parent != window ? window.parent : null);
    window.returnValue = args.join('|');
    if (target && target[back]) target[back].apply(target, args);
    if (window.opener) window.close();
}
