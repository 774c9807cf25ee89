// 公文的撰写页(SendDocument、DocumentEdit、DocumentFw)共用：选择主送/抄送的人员与部门，短信通知，返回列表
function $(id) { return document.getElementById(id); }
function back() { window.location = 'SendList.aspx'; }
// kind 为 C(主送)或 M(抄送)：人员与部门的编号在 hid?UserID、hid?DepartmentID，名称合在 ?RelateUserName
var relateNames = { CUser: '', CDepartment: '', MUser: '', MDepartment: '' };
function initRelate(kind, userNames, departmentNames) { relateNames[kind + 'User'] = userNames; relateNames[kind + 'Department'] = departmentNames; }
function showRelate(kind) {
    var names = [relateNames[kind + 'User'], relateNames[kind + 'Department']].filter(function (n) { return n; });
    $(kind == 'C' ? 'ChiefRelateUserName' : 'MinorRelateUserName').value = names.join(',');
}
function pickUsers(kind) {
    window.setSelectedUsers = function (ids, names) {
        $('hid' + kind + 'UserID').value = ids.replace(/,$/, ''); relateNames[kind + 'User'] = names.replace(/,$/, ''); showRelate(kind);
    };
    window.open('../../../publicInfo/OfficeManagement/ShowSelect/UserSelectMoreAll.aspx', 'userSelect', 'width=820,height=520');
}
function pickDepartments(kind) {
    window.DepartmentSelected = function (ids, names) {
        $('hid' + kind + 'DepartmentID').value = ids.replace(/,$/, ''); relateNames[kind + 'Department'] = names.replace(/,$/, ''); showRelate(kind);
    };
    window.open('../../../publicInfo/OfficeManagement/ShowSelect/DepartmentSelect.aspx', 'depSelect', 'width=620,height=460');
}
function checkDoc() {
    if (!$('Title').value.replace(/\s/g, '')) { alert('请输入标题！'); return false; }
    return true;
}
function checkSend() {
    if (!checkDoc()) return false;
    if (!$('hidCUserID').value && !$('hidCDepartmentID').value && !$('hidMUserID').value && !$('hidMDepartmentID').value) { alert('请选择主送或抄送对象！'); return false; }
    return true;
}
// 附件：随时上传(暂不归组，保存时归入公文)，列表(_UploadList)由 SendDocument.BandFile 列出
function uploadNow() {
    _File.Upload($('UploadNow'), 0, function () {
        var res = WebRoot.OfficeManagement.RoutinelyManager.Document.SendDocument.BandFile('');
        $('_UploadList').innerHTML = res.error ? res.error.Message : unescape(res.value);
    });
}
function MessageDone() { back(); }
