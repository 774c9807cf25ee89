<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.WorkFlow.PostRequestAll" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>全部流程</title><style>body{font:13px sans-serif} ul{margin:2px 0 2px 16px;padding:0;list-style:none}</style></head>
<body>
<form id="form1" runat="server">
<div id="tree"></div>
</form>
<script type="text/javascript">
// 可发起的流程按目录(win/acc 为目录，box 为流程)：选择时交给打开者的 setBPMName，否则打开流程的发起表单
var data = <%= root %>, select = /select=1/.test(location.search);
function esc(s) { var d = document.createElement('div'); d.textContent = s; return d.innerHTML; }
function go(name) {
    if (select && window.opener && window.opener.setBPMName) { window.opener.setBPMName(name); window.close(); }
    else (window.name == 'tree' ? parent.frames['form'] : window).location.href = '../Forms/Post.aspx?pn=' + encodeURIComponent(name);
}
function draw(folders, box) {
    var h = '<ul>';
    (folders || []).forEach(function (f) { h += '<li>[' + f.name + ']' + draw(f.acc, f.box) + '</li>'; });
    (box || []).forEach(function (p) { var d = document.createElement('div'); d.innerHTML = p.name; h += '<li><a href="javascript:void(0)" data-n="' + esc(d.textContent) + '">' + p.name + '</a></li>'; });
    return h + '</ul>';
}
document.getElementById('tree').innerHTML = draw(data.win, data.box);
Array.prototype.forEach.call(document.querySelectorAll('#tree a'), function (a) { a.onclick = function () { go(a.getAttribute('data-n')); }; });
</script>
</body>
</html>
