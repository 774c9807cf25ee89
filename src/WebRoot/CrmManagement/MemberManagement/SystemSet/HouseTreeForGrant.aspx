<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.HouseTreeForGrant" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>授权房产</title>
<style>body { font:13px sans-serif; }</style>
<script type="text/javascript" src="../../../script/xtree.js"></script>
</head>
<body>
<% if (ErrorFlag == 2) { %><p>还没有房产，请先在房产设置中建立。</p><% } %>
<input type="button" id="btnSave" value="保存" onclick="save()" />
<div id="treeBox">
<script type="text/javascript">
var ImgPathPrefix = '../../../images/CrmManagement/MemberManagement/';
var tree = new WebFXTree('房产');
<asp:PlaceHolder id="jsHolder" runat="server" />
document.write(tree);
</script>
</div>
<iframe id="work" name="work" style="display:none"></iframe>
<script type="text/javascript">
// 节点文字为 "授权编号(0 为未授权)|名称|_路径_"：换成勾选框与名称，勾选框的值为路径
function decorate() {
    var links = document.querySelectorAll('#treeBox a[id$="-anchor"]');
    for (var i = 0; i < links.length; i++) {
        var m = /^(\d+)\|(.*)\|(_[\d_]+_)$/.exec(links[i].textContent);
        if (!m) continue;
        var c = document.createElement('input');
        c.type = 'checkbox'; c.className = 'grant'; c.value = m[3].replace(/^_+|_+$/g, ''); c.checked = m[1] != '0';
        links[i].parentNode.insertBefore(c, links[i]);
        links[i].textContent = m[2];
    }
}
decorate();
new MutationObserver(decorate).observe(document.getElementById('treeBox'), { childList: true, subtree: true });
function save() {
    var arr = [], c = document.querySelectorAll('input.grant');
    for (var i = 0; i < c.length; i++) if (c[i].checked) arr.push(c[i].value);
    var f = document.createElement('form');
    f.method = 'post'; f.target = 'work'; f.action = 'SaveOperatorHouseRelation.aspx?UserID=<%= Server.UrlEncode(Request.QueryString["UserID"]) %>';
    var h = document.createElement('input'); h.type = 'hidden'; h.name = 'arr'; h.value = arr.join('/'); f.appendChild(h);
    document.body.appendChild(f); f.submit();
}
function success() { alert('保存成功'); if (parent.startLoad) parent.startLoad(); }
function fail(msg) { alert(msg); }
</script>
</body>
</html>
