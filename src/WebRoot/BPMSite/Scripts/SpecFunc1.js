// 任务规则编辑的脚本：打开选择框(ShowDialogN)，选好的流程或人员交给按钮的 ondataavailable(this.mapvalues)，
// 加为表中的行；删除勾选的行；流程范围为"全部流程"时不能加删流程；提交时给行中的输入框按行编号(PN_Name0, PT_Type0, ...)
var _dialogButton = null;
function ShowDialogN(btn, url) { _dialogButton = btn; window.open(url, '', 'height=500,width=640,scrollbars=yes,resizable=yes'); }
function _dialogReturn(values) { var b = _dialogButton; if (!b) return; b.mapvalues = values; (new Function(b.getAttribute('ondataavailable'))).call(b); }
function SelProcess_Return(values) { _dialogReturn(values); }
function SelMember_Return(idx, accounts, names) { var v = []; for (var i = 0; i < accounts.length; i++) v.push({ account: accounts[i], name: names[i] }); _dialogReturn(v); }
function _esc(s) { return String(s).replace(/&/g, '&amp;').replace(/"/g, '&quot;').replace(/</g, '&lt;'); }
function _addRow(table, html) { var rows = table.rows, row = table.insertRow(rows.length - 1); row.className = 'GR'; for (var i = 0; i < html.length; i++) row.insertCell(i).innerHTML = html[i]; }
function TaskRuleEditorOnAddProcesses(table, values) {
    for (var i = 0; i < values.length; i++) {
        var name = values[i].split(';')[0];
        _addRow(table, ["<input type='checkbox'/>", "<input type='text' readonly class='INP' name='PN_Name' style='width:100%;' value=\"" + _esc(name) + "\"/>",
            "<input type='text' class='INP' name='PN_Cond' style='width:98%;margin-left:4px;'/>"]);
    }
}
function TaskRuleEditorOnAddUser(table, users) {
    for (var i = 0; i < users.length; i++) {
        var h = "<input type='text' readonly class='INP' name='PT_Dsp' style='width:100%;' value=\"" + _esc(users[i].name) + "\"/><input type='text' name='PT_Type' style='display:none;' value='SpecifiedUser'/>"
            + "<input type='text' name='PT_SP1' style='display:none;' value=\"" + _esc(users[i].account) + "\"/>";
        var rest = ['PT_SP2', 'PT_SP3', 'PT_SP4', 'PT_SP5', 'PT_LP1', 'PT_LP2', 'PT_LP3', 'PT_EXP'];
        for (var j = 0; j < rest.length; j++) h += "<input type='text' name='" + rest[j] + "' style='display:none;' value=''/>";
        _addRow(table, ["<input type='checkbox'/>", h]);
    }
}
function TaskRuleEditorOnDeleteItems(table) {
    for (var i = table.rows.length - 2; i > 0; i--) { var c = table.rows[i].cells[0].querySelector('input[type=checkbox]'); if (c && c.checked) table.deleteRow(i); }
}
function TaskRuleProcessDefineTypeChange(rdo, btn1, btn2) {
    var c = rdo.querySelector('input:checked'); btn1.disabled = btn2.disabled = !c || c.value == 'All';
}
document.addEventListener('submit', function () {
    var names = ['PN_Name', 'PN_Cond', 'PT_Dsp', 'PT_Type', 'PT_SP1', 'PT_SP2', 'PT_SP3', 'PT_SP4', 'PT_SP5', 'PT_LP1', 'PT_LP2', 'PT_LP3', 'PT_EXP'];
    for (var i = 0; i < names.length; i++) { var els = document.querySelectorAll("input[name='" + names[i] + "']"); for (var j = 0; j < els.length; j++) els[j].name = names[i] + j; }
}, true);
