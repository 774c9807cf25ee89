// 月度结薪：当前结薪月份(MonthClosing.GetCloseMonth，最早未关账的月份)之前的月份已关账，人事变动不能记入其中。
// 保存前检查日期框 ids(added 为 false 时只查改动过的，新增记录的页查全部)：有日期落在已关账的月份时提示并返回 false
function CloseMonth(ids, added) {
    var m = eval(unescape(WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosing.GetCloseMonth().value));
    if (!m.BeginDate) return true;
    var begin = new Date(String(m.BeginDate).substring(0, 10).replace(/-/g, '/'));
    for (var i = 0; i < ids.length; i++) {
        var e = document.getElementById(ids[i]);
        if (!e || !e.value || (!added && e.value == e.defaultValue)) continue;
        if (new Date(e.value.replace(/-/g, '/')) < begin) {
            alert('日期 ' + e.value + ' 所在的月份已关账(当前结薪月份 ' + m.CurCloseMonth + ')，不能保存！');
            e.focus();
            return false;
        }
    }
    return true;
}
