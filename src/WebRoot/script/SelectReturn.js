// 选择页的返回：调用打开者(弹出窗口的 opener，或框架中的 parent)的 DepartmentSelected(编号, 名称[, 全称])，
// 并把 "编号|名称" 作为对话框的 returnValue；弹出窗口随后关闭。
function DepartmentReturn(ids, names, fullNames) {
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.DepartmentSelected) target.DepartmentSelected(ids, names, fullNames);
    window.returnValue = ids + '|' + names;
    if (window.opener) window.close();
}
