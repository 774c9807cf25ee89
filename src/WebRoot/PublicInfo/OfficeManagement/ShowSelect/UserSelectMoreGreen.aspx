<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.UserSelectMoreGreen" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择人员</title>
<style>body { font:13px sans-serif; } td { vertical-align:top; padding:3px; } #tree { width:220px; height:420px; overflow:auto; border:1px solid #ccc; }
.users div { cursor:pointer; padding:1px 4px; } .users div:hover { background:#dde6f0; } #found, #history { max-height:150px; overflow:auto; border:1px solid #ddd; }</style>
<script type="text/javascript" src="../../../script/xtree.js"></script>
</head>
<body>
<form id="Form1" runat="server">
<table><tr>
<td><div id="tree"><asp:PlaceHolder id="jsPc" runat="server" /></div></td>
<td>
查找 <input type="text" id="txtFind" autocomplete="off" oninput="findUser(this.value)" placeholder="姓名或拼音" />
<div id="found" class="users"></div>
最近选择<div id="history" class="users"><%= History %></div>
已选人员(双击移除)<br /><select id="sel" multiple="multiple" size="10" style="width:240px" ondblclick="if (this.selectedIndex >= 0) this.remove(this.selectedIndex)"></select><br />
<input type="button" value="确定" onclick="ok()" /> <input type="button" value="关闭" onclick="window.close()" />
</td></tr></table>
</form>
<script type="text/javascript">
var page = WebRoot.publicInfo.OfficeManagement.ShowSelect.UserSelectMoreGreen, action = '<%= HttpUtility.JavaScriptStringEncode(Action) %>';
// 部门节点：展开下级部门与人员
function listInfo(id) { if (webFXTreeHandler.selected) webFXTreeHandler.selected.expand(); }
// 人员节点：选入
function UserSelect(userId, fullName, account, userName, department) {
    var s = document.getElementById('sel');
    for (var i = 0; i < s.options.length; i++) if (s.options[i].value == userId) return;
    var o = new Option(fullName, userId);
    o.setAttribute('data-account', account); o.setAttribute('data-name', userName);
    s.options.add(o);
}
// 查找结果与最近选择中的一行(UserID、Account、UserName、AncestorName 属性)
function pickRow(e) {
    var d = e.target;
    if (d.getAttribute('UserID')) UserSelect(d.getAttribute('UserID'), d.textContent, d.getAttribute('Account'), d.getAttribute('UserName'), d.getAttribute('DepartID'));
}
document.getElementById('found').onclick = pickRow;
document.getElementById('history').onclick = pickRow;
function findUser(v) {
    var r = v ? page.GetUser(10, v) : null;
    document.getElementById('found').innerHTML = r && !r.error ? unescape(r.value) : '';
}
function ok() {
    var o = document.getElementById('sel').options, ids = [], names = [], accounts = [];
    for (var i = 0; i < o.length; i++) { ids.push(o[i].value); names.push(o[i].getAttribute('data-name')); accounts.push(o[i].getAttribute('data-account')); }
    if (accounts.length) page.SaveChoiceHistory(accounts.join(','));
    if (window.opener && window.opener.setSelectedUsers) window.opener.setSelectedUsers((action == 'account' ? accounts : ids).join(','), names.join(','));
    window.close();
}
</script>
</body>
</html>
