// 两个列表间的选择(EducationMore、TrainingClassSelectMono/More、EquipSelectMore)：可选项在 lstAllUser，选入 lstSUser
// (single 时只留一项)；确定时把已选项(编号, 名称，逗号分隔)交给打开本窗口的页面的 back(ids, names)，
// 并以 "编号|名称" 作为对话框的 returnValue。
function $l(id) { return document.getElementById(id); }

function moveItems(from, to, single) {
    var a = $l(from), b = $l(to);
    for (var i = 0; i < a.options.length; i++) {
        var o = a.options[i], has = false;
        if (!o.selected) continue;
        for (var k = 0; k < b.options.length; k++) if (b.options[k].value == o.value) has = true;
        if (!has && to == 'lstSUser') {
            if (single) b.options.length = 0;
            b.options.add(new Option(o.text, o.value));
        }
    }
    if (from == 'lstSUser')
        for (var j = a.options.length - 1; j >= 0; j--) if (a.options[j].selected) a.remove(j);
}

// 可选项换为 items([[编号, 名称], ...])
function fillList(items) {
    var l = $l('lstAllUser');
    l.options.length = 0;
    for (var i = 0; i < items.length; i++) l.options.add(new Option(items[i][1], items[i][0]));
}

function selectReturn(back) {
    var o = $l('lstSUser').options, ids = [], names = [];
    for (var i = 0; i < o.length; i++) { ids.push(o[i].value); names.push(o[i].text); }
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target[back]) target[back](ids.join(','), names.join(','));
    window.returnValue = ids.join(',') + '|' + names.join(',');
    if (window.opener) window.close();
}

// 登录时记下的 cookie(UserID、pusername 为账号)
function cookie(name) {
    var m = document.cookie.match(new RegExp('(?:^|; )' + name + '=([^;]*)'));
    return m ? decodeURIComponent(m[1].replace(/\+/g, ' ')) : '';
}

// 培训班选择：按班名查询当前用户可选的培训班(Query 答 "编号∝班名§...")
function queryTrainingClass(page) {
    var name = $l('TrainingClassName').value, items = [];
    var r = page.Query(name ? '_TrainingClassName_S_like_' + name + '§' : '', cookie('UserID'), cookie('pusername'));
    var rows = r.error ? [] : unescape(r.value).split('§');
    for (var i = 0; i < rows.length; i++) if (rows[i]) items.push(rows[i].split('∝'));
    fillList(items);
}
