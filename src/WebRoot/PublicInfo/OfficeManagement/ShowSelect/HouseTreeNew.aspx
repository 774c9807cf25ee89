<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.HouseTreeNew" %>
<%@ Register TagPrefix="radT" Namespace="Telerik.WebControls" Assembly="RadTreeView" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择房产</title>
<style>body { font:13px sans-serif; } .RadTree ul { list-style:none; padding-left:16px; } .RadText { cursor:pointer; } .Leaf { font-weight:bold; }</style>
</head>
<body>
<form id="form1" runat="server">
<radT:RadTreeView id="Tree" runat="server" />
<p><input type="button" id="btnOK" value="确定" onclick="ok()" style="display:none" /> <input type="button" value="关闭" onclick="window.close()" /></p>
</form>
<script type="text/javascript">
function target() { return window.opener || (window.parent != window ? window.parent : null); }
function done(value) {
    window.returnValue = value;
    if (window.opener) window.close();
}
// 点选节点：取类别与房间状态，交给打开者的 HouseSelected(编号, 名称, 类别, 房间状态)
document.getElementById('Tree').addEventListener('click', function (e) {
    if (e.target.className.indexOf('RadText') < 0 || document.querySelector('#Tree input[type=checkbox]')) return;
    var id = e.target.parentNode.getAttribute('data-value'), name = e.target.textContent;
    var res = WebRoot.publicInfo.OfficeManagement.ShowSelect.HouseTreeNew.GetResKindAndRoomStatus(id);
    if (res.error) { alert(res.error.Message); return; }
    var v = res.value.split('|'), t = target();
    if (t && t.HouseSelected) t.HouseSelected(id, name, v[0], v[1]);
    done(id + '|' + name);
});
// 勾选(IsCheckBox=1，只有小区可勾)：交给打开者的 HouseSelected(编号, 名称)，均逗号分隔
function ok() {
    var c = document.querySelectorAll('#Tree input[type=checkbox]:checked'), ids = [], names = [];
    for (var i = 0; i < c.length; i++) { ids.push(c[i].value); names.push(c[i].getAttribute('data-text')); }
    var t = target();
    if (t && t.HouseSelected) t.HouseSelected(ids.join(','), names.join(','));
    done(ids.join(',') + '|' + names.join(','));
}
if (document.querySelector('#Tree input[type=checkbox]')) document.getElementById('btnOK').style.display = '';
// 展开到 Leaf 所在位置(SelectedAncestorID 为其上级路径)
(function (path, leaf) {
    var ids = path.split('|');
    for (var i = 0; i < ids.length; i++) {
        var li = ids[i] && ids[i] != '0' ? document.querySelector('#Tree li[data-value="' + ids[i] + '"]') : null;
        var ul = li ? li.querySelector('ul') : null;
        if (ul && ul.style.display == 'none') li.querySelector('.RadToggle').click();
    }
    var node = leaf ? document.querySelector('#Tree li[data-value="' + leaf + '"] > .RadText') : null;
    if (node) node.className += ' Leaf';
})('<%= HttpUtility.JavaScriptStringEncode(SelectedAncestorID) %>', '<%= HttpUtility.JavaScriptStringEncode(Request.QueryString["Leaf"] ?? "") %>');
</script>
</body>
</html>
