// 多选人员页(UserSelectMore、UserSelectMone、UserSelectMoreAll)的客户端：左侧部门树点选部门(listInfo)、
// 按角色、按分组或按条件查询，人员列在 lstAllUser(由 UserQueryXml 取)，选入 lstSUser；
// 确定时把已选人员(编号, 姓名，逗号分隔)交给打开本窗口的页面的 setSelectedUsers。
// 页面先设 UserSelect.page(AjaxPro 代理：ReturnInfo、GroupAction、SetGroupAgent、Delete)、
// UserSelect.query(附加给 UserQueryXml 的参数，如 '&Action=Doc' 或 '&Power=ALL')。
var UserSelect = { page: null, query: '' };

function $u(id) { return document.getElementById(id); }

// 查询结果填入可选人员
function loadUsers(args) {
    var x = new XMLHttpRequest();
    x.open('GET', 'UserQueryXml.aspx?' + args + UserSelect.query, false);
    x.send(null);
    var items = new DOMParser().parseFromString(x.responseText.replace(/^<\?xml[^>]*\?>/, ''), 'text/xml').getElementsByTagName('item');
    var list = $u('lstAllUser');
    list.options.length = 0;
    for (var i = 0; i < items.length; i++)
        list.options.add(new Option(items[i].getElementsByTagName('username')[0].textContent, items[i].getElementsByTagName('userid')[0].textContent));
}

function listInfo(departmentId) { loadUsers('frmCase=0&tempValue=' + departmentId); }
function listRole(roleId) { if (roleId) loadUsers('frmCase=1&tempValue=' + roleId); }
function listGroup(groupId) { if (groupId > 0) loadUsers('frmCase=3&tempValue=' + groupId); }

function search() {
    var args = 'frmCase=2';
    var f = ['UserName:txtUserName', 'States:States', 'PostID:PostID', 'RoleID:RoleID', 'DepartmentID:hidDepartmentID', 'BusinessID:BusinessID'];
    for (var i = 0; i < f.length; i++) {
        var p = f[i].split(':'), e = $u(p[1]);
        if (e && e.value) args += '&' + p[0] + '=' + encodeURIComponent(e.value);
    }
    loadUsers(args);
}

function moveUsers(from, to, all) {
    var a = $u(from), b = $u(to);
    for (var i = 0; i < a.options.length; i++) {
        var o = a.options[i];
        if (!all && !o.selected) continue;
        var has = false;
        for (var k = 0; k < b.options.length; k++) if (b.options[k].value == o.value) has = true;
        if (!has && to == 'lstSUser') b.options.add(new Option(o.text, o.value));
    }
    if (from == 'lstSUser')
        for (var j = a.options.length - 1; j >= 0; j--) if (all || a.options[j].selected) a.remove(j);
}

// 点选人员时显示其部门(ReturnInfo：编号#姓名#部门编号#部门名称)
function showInfo(list) {
    var info = $u('Label3') || $u('userInfo');
    if (!info || list.selectedIndex < 0 || !/^\d+$/.test(list.value)) return;
    var r = UserSelect.page.ReturnInfo(list.value);
    var v = r.error ? [] : unescape(r.value).split('#');
    info.innerHTML = v.length > 3 ? v[1] + '：' + (v[3] || '无部门') : '';
}

function selectedUsers() {
    var o = $u('lstSUser').options, ids = [], names = [];
    for (var i = 0; i < o.length; i++) { ids.push(o[i].value); names.push(o[i].text); }
    return { ids: ids.join(','), names: names.join(',') };
}

function ok() {
    var s = selectedUsers();
    if (window.opener && window.opener.setSelectedUsers) window.opener.setSelectedUsers(s.ids, s.names);
    window.close();
}

// 个人分组：新建(以已选人员为组员)、改名、保存组员、删除
function groupNew() {
    var name = prompt('分组名称', '');
    if (!name) return;
    var id = UserSelect.page.GroupAction('0', name).value;
    UserSelect.page.SetGroupAgent(id, selectedUsers().ids);
    var g = $u('GroupID');
    g.options.add(new Option(name, id), g.options.length - 1);
    g.value = id;
}
function groupRename() {
    var g = $u('GroupID'), name;
    if (!(g.value > 0) || !(name = prompt('分组名称', g.options[g.selectedIndex].text))) return;
    UserSelect.page.GroupAction(g.value, name);
    g.options[g.selectedIndex].text = name;
}
function groupSave() {
    var g = $u('GroupID');
    if (g.value > 0) alert('分组共 ' + UserSelect.page.SetGroupAgent(g.value, selectedUsers().ids).value + ' 人');
}
function groupDelete() {
    var g = $u('GroupID');
    if (!(g.value > 0) || !confirm('删除分组“' + g.options[g.selectedIndex].text + '”？')) return;
    if (UserSelect.page.Delete(g.value).value > 0) { g.remove(g.selectedIndex); g.value = '0'; }
}

// 查询条件的下拉框前加“全部”
function addAll(ids, text) {
    for (var i = 0; i < ids.length; i++) {
        var e = $u(ids[i]);
        if (!e) continue;
        e.options.add(new Option(text, ''), 0);
        e.value = '';
    }
}
