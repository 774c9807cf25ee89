<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>员工档案</title>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
<style>#grid a { margin-right:6px; } table.grid { border-collapse:collapse; font-size:13px; } .q input[type=text] { width:100px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<div class="q">
部门：<input type="text" id="txtDepartmentName" runat="server" /><input type="hidden" id="hidDepartmentID" runat="server" />
职务：<input type="text" id="BusinessName" runat="server" /><input type="hidden" id="BusinessID" runat="server" />
岗位：<input type="text" id="PostName" runat="server" /><input type="hidden" id="PostID" runat="server" />
工号：<input type="text" id="CertificateName" runat="server" />
姓名：<asp:TextBox id="userName" runat="server" Width="90" />
身份证号：<input type="text" id="postTitle" runat="server" /><br />
入职日期：<asp:TextBox id="BeginDate" runat="server" Width="90" placeholder="yyyy-mm-dd" /> 至 <asp:TextBox id="EndDate" runat="server" Width="90" placeholder="yyyy-mm-dd" />
工种：<asp:DropDownList id="userType" runat="server" />
居住类型：<asp:DropDownList id="residenceType" runat="server" />
<input type="button" id="btnQuery" value="查询" runat="server" onclick="search()" />
<input type="button" id="btnAdd" value="新增员工" runat="server" onclick="doAdd()" />
<input type="button" id="btnGroupJoin" value="入职" runat="server" onclick="batch('Join', '入职')" />
<input type="button" id="btnFormal" value="转正" runat="server" onclick="batch('Formal', '转正')" />
<input type="button" id="btnGroupDel" value="删除" runat="server" onclick="batch('Del', '删除')" />
<input type="button" id="btnExcel" value="导出Excel" runat="server" onclick="toExcel()" />
<input type="button" id="btnBack" value="返回" runat="server" onclick="history.back()" />
</div>
</form>
<div id="grid"></div>
<script type="text/javascript">
var P = WebRoot.OfficeManagement.HumanResource.HumanInfo.UserList;
var action = '<%= SysCondition %>', page = 1, pageSize = 20, condition = '';
var titles = {};
(function () { var cols = eval(unescape(P.GetColumns().value)); for (var i = 0; i < cols.length; i++) titles[cols[i].ColumnEN] = cols[i].ColumnCN; })();
function $(id) { return document.getElementById(id); }
function val(id) { return $(id) ? $(id).value.replace(/[§ζ┃]/g, '') : ''; }
function item(name, type, op, v) { return v ? name + '_' + type + '_' + op + '_' + v + '§' : ''; }
function pickDepartment(id) { $('hidDepartmentID').value = id || ''; $('txtDepartmentName').value = ''; search(); }
function search() {
    condition = item('A_DeptPath', 'S', 'like', val('hidDepartmentID') ? '|' + val('hidDepartmentID') + '|' : '')
        + item('A_BusinessName', 'S', 'like', val('BusinessName')) + item('A_PostName', 'S', 'like', val('PostName'))
        + item('A_CertificateName', 'S', 'like', val('CertificateName')) + item('A_UserName', 'S', 'like', val('userName'))
        + item('A_PostTitle', 'S', 'like', val('postTitle')) + item('A_WorkDate', 'D', '>=', val('BeginDate')) + item('A_WorkDate', 'D', '<=', val('EndDate'))
        + item('A_userType', 'I', '=', val('userType')) + item('A_residenceType', 'I', '=', val('residenceType'));
    load(1);
}
// 列表：各列的标题按列名取自列设置，同名的第二列取“列名2”
function load(p) {
    page = p;
    var res = P.Grid(pageSize, page, condition + 'ζ' + action);
    if (res.error) { $('grid').innerHTML = res.error.Message; return; }
    var doc = new DOMParser().parseFromString(unescape(res.value), 'text/xml');
    var count = parseInt(doc.getElementsByTagName('Count')[0].textContent, 10), items = doc.getElementsByTagName('Item');
    var html = ['<table class="grid" border="1" cellspacing="0" cellpadding="3">'];
    for (var i = 0; i < items.length; i++) {
        var head = [], row = [], seen = {};
        for (var c = items[i].firstChild; c; c = c.nextSibling) if (c.nodeType == 1) {
            var n = c.nodeName + (seen[c.nodeName] ? '2' : ''); seen[c.nodeName] = 1;
            head.push('<th>' + (n == 'UserID' ? '<input type="checkbox" onclick="checkAll(this.checked)" />' : (titles[n] || n)) + '</th>');
            row.push('<td>' + c.textContent.replace(/^\n|\n$/g, '') + '</td>');
        }
        if (i == 0) html.push('<tr>' + head.join('') + '</tr>');
        html.push('<tr>' + row.join('') + '</tr>');
    }
    var pages = Math.max(1, Math.ceil(count / pageSize));
    html.push('</table><div class="pager">共 ' + count + ' 条，第 ' + page + '/' + pages + ' 页 <a href="javascript:load(' + Math.max(1, page - 1) + ')">上一页</a> <a href="javascript:load(' + Math.min(pages, page + 1) + ')">下一页</a></div>');
    $('grid').innerHTML = html.join('');
}
function checkAll(on) { var b = document.getElementsByName('UserID'); for (var i = 0; i < b.length; i++) b[i].checked = on; }
function glide(id) { location = 'UserInfo.aspx?userid=' + id + '&View=1'; }
function OpenUser(id) { location = 'UserInfo.aspx?userid=' + id; }
function doUserReport(reportId, userId) { window.open('UserListPrint.aspx?ReportID=' + reportId + '&userID=' + userId, 'resume', 'width=800,height=700,scrollbars=yes'); }
function openFire(id) { location = 'FireAdd.aspx?userid=' + id; }
function doAdd() { location = 'UserAdd0.aspx' + (action ? '?action=' + action : ''); }
function doDel(id) {
    if (!confirm('删除该新进员工？')) return;
    var rc = eval('(' + unescape(P.Del(id).value) + ')'); alert(rc.Summary); load(page);
}
// 入职、转正、删除：逐个调用 UserAction，汇总各人的结果
function run(act, ids, extra) {
    var msg = [];
    for (var i = 0; i < ids.length; i++) {
        var x = new XMLHttpRequest();
        x.open('GET', 'UserAction.aspx?action=' + act + '&UserID=' + ids[i] + (extra || ''), false); x.send(null);
        var doc = new DOMParser().parseFromString(x.responseText.replace(/^<\?xml[^>]*>/, ''), 'text/xml');
        var get = function (t) { var e = doc.getElementsByTagName(t)[0]; return e ? e.textContent.replace(/^\s+|\s+$/g, '') : ''; };
        msg.push(get('UserName') + '：' + get('ActionAnswer').replace(/<br \/>\s*/g, ' '));
    }
    alert(msg.join('\n')); load(page);
}
function UserJoin(id) { run('Join', [id], '&JoinContractFlag=' + (confirm('入职时需要签订劳动合同吗？') ? 1 : 0)); }
function batch(act, name) {
    var ids = [], b = document.getElementsByName('UserID');
    for (var i = 0; i < b.length; i++) if (b[i].checked) ids.push(b[i].value);
    if (!ids.length) { alert('请先选择员工'); return; }
    if (!confirm('对选中的 ' + ids.length + ' 名员工' + name + '？')) return;
    run(act, ids, act == 'Del' ? '' : '&JoinContractFlag=' + (confirm(name + '时需要签订劳动合同吗？') ? 1 : 0));
}
function toExcel() { location = 'UserList.aspx?action=' + action + '&jzr_Grid_ToExcel=1&jzr_Grid_Condition=' + encodeURIComponent(escape(condition + '┃' + action)); }
function firstOption(id) { var o = new Option('全部', ''); $(id).add(o, 0); $(id).selectedIndex = 0; }
firstOption('userType'); firstOption('residenceType');
DepartmentLookup('txtDepartmentName', 'hidDepartmentID');
search();
</script>
</body>
</html>
