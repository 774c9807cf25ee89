// 工作流门户页面的公用脚本：任务列表中"状态"链接打开任务状态
function doState(tid) { window.open('/BPMSite/Common/TaskState.aspx?tid=' + tid, '', 'height=600,width=900,scrollbars=yes,resizable=yes'); }
// 选择步骤的表格：勾选的行加亮
function checkrow(box) { box.parentNode.parentNode.style.backgroundColor = box.checked ? '#ffe' : ''; }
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
