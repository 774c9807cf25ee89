// 工作流表单的选择框脚本(与 Main.js 相同的人员选择)
// 人员选择框"确定"：mlist 为成员列表框架中的列表；至少选一项，msgOne 不空时只能选一项；把帐号与姓名交给打开者的 SelMember_Return
function CloseDialogA(mlist, idx, msgAtLeast, msgOne) { F_CloseDialogN(mlist, 1, idx, msgAtLeast, msgOne, ''); }
function F_CloseDialogN(mlist, type, idx, msgAtLeast, msgOne, target) {
    var frame = document.getElementById('memberlist');
    mlist = mlist || (frame && frame.contentWindow.document.getElementById('mlist'));
    var accounts = [], names = [];
    if (mlist) for (var i = 0; i < mlist.options.length; i++) if (mlist.options[i].selected) { accounts.push(mlist.options[i].value); names.push(mlist.options[i].text); }
    if (accounts.length == 0) { alert(msgAtLeast); return; }
    if (msgOne && accounts.length > 1) { alert(msgOne); return; }
    if (window.opener && window.opener.SelMember_Return) window.opener.SelMember_Return(idx, accounts, names, target);
    window.close();
}
