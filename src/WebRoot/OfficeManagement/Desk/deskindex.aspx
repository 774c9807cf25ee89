<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.Desk.deskindex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>个人桌面</title>
<script type="text/javascript" src="../../script/Desk.js"></script>
<style>
body { font:13px sans-serif; margin:0; }
#Tabs { display:block; background:#dde6f0; padding:4px 6px; } #Tabs span { display:inline-block; padding:3px 12px; margin-right:4px; cursor:pointer; background:#f4f7fb; border:1px solid #bcd; }
#Tabs span.on { background:#fff; font-weight:bold; } #Tabs a { margin-left:8px; }
.col { display:inline-block; vertical-align:top; box-sizing:border-box; padding:4px; min-height:200px; }
.col > div { border:1px solid #bcd; margin-bottom:6px; background:#fff; }
.HEAD { background:#eef2f7; padding:3px 6px; cursor:move; } .HEAD .fold { float:right; cursor:pointer; }
#setPanel { display:none; border:1px solid #bcd; margin:6px; padding:6px; background:#fafcff; } .module_set { display:inline-block; margin-right:14px; } .module_action a { margin-left:4px; }
</style>
</head>
<body>
<form id="form1" runat="server">
<span id="Tabs" runat="server"></span>
<div id="setPanel">
  <div><b>系统模块</b> <span id="sysModules"></span></div>
  <div><b>自建模块</b> <span id="userModules"></span></div>
  <div>名称 <input type="text" id="mName" /> 网址 <input type="text" id="mUrl" size="40" /> 高度 <input type="text" id="mHeight" size="4" value="200" />
    <input type="hidden" id="mID" /><input type="button" value="保存模块" onclick="m_save()" /></div>
  <input type="button" value="确定" onclick="setModules()" /> <input type="button" value="取消" onclick="$('setPanel').style.display='none'" />
</div>
<div id="Desk" runat="server"></div>
<div id="cols"><div class="col"></div><div class="col"></div><div class="col"></div></div>
</form>
<script type="text/javascript">
function $(id) { return document.getElementById(id); }
var D = WebRoot.OfficeManagement.Desk.deskindex, cols = $('cols').children, tab = document.querySelector('#Tabs span.on');
var tabId = tab ? tab.getAttribute('TabID') : 0;
function fail(res) { if (res.error) { alert(res.error.Message); return true; } return false; }
// 选项卡：单击切换，双击改名；新建、删除、模块设置
(function () {
    var spans = $('Tabs').getElementsByTagName('span');
    for (var i = 0; i < spans.length; i++) {
        spans[i].onclick = function () { window.location = 'deskindex.aspx?TabID=' + this.getAttribute('TabID'); };
        spans[i].ondblclick = function () { var n = prompt('选项卡名称', this.textContent); if (n && !fail(D.TabSave('ID∝' + this.getAttribute('TabID') + '§TabName∝' + n.replace(/[§∝]/g, '') + '§'))) this.textContent = n; };
    }
    $('Tabs').insertAdjacentHTML('beforeend', '<a href="javascript:addTab()">新建</a><a href="javascript:delTab()">删除</a><a href="javascript:showSet()">模块设置</a>'
        + ' 栏式 <select id="mode" onchange="setMode(this.value)"><option value="0">三栏</option><option value="1">左宽两栏</option><option value="2">右宽两栏</option><option value="3">两栏</option><option value="4">一栏</option></select>');
    $('mode').value = tab ? tab.getAttribute('ShowMode') || '0' : '0';
})();
function addTab() {
    var n = prompt('新选项卡名称', '');
    if (!n) return;
    var res = D.TabSave('TabName∝' + n.replace(/[§∝]/g, '') + '§ShowMode∝0§');
    if (!fail(res)) window.location = 'deskindex.aspx?TabID=' + eval(res.value).ID;
}
function delTab() { if (confirm('删除当前选项卡及其上的模块？') && !fail(D.TabDel(tabId))) window.location = 'deskindex.aspx'; }
function setMode(m) { if (!fail(D.TabSave('ID∝' + tabId + '§ShowMode∝' + m + '§'))) window.location = 'deskindex.aspx?TabID=' + tabId; }
// 模块：按 Area 分栏，自建模块的框架显示出来，标题可收起、拖动
var modules = [].slice.call($('Desk').children);
for (var i = 0; i < modules.length; i++) {
    var m = modules[i], f = m.querySelector('iframe'), h = m.querySelector('.HEAD');
    if (f) f.style.display = '';
    if (h) {
        h.insertAdjacentHTML('beforeend', '<span class="fold">' + (m.getAttribute('Flag') == '0' ? '展开' : '收起') + '</span>');
        h.querySelector('.fold').onclick = function () {
            var box = this.parentNode.parentNode, fold = box.getAttribute('Flag') != '0';
            box.setAttribute('Flag', fold ? '0' : '1'); this.textContent = fold ? '展开' : '收起'; show(box); save();
        };
    }
    show(m);
}
function show(box) { for (var c = box.firstElementChild; c; c = c.nextElementSibling) if (!c.classList.contains('HEAD')) c.style.display = box.getAttribute('Flag') == '0' ? 'none' : ''; }
Desk.place(modules, cols, $('mode').value);
function save() { fail(D.Save(Desk.xml(cols, '<Desk TabID="' + tabId + '">'))); }
Desk.drag(cols, save);
// 模块设置：勾选系统模块与自建模块，自建模块可增改删
function showSet() {
    $('setPanel').style.display = 'block';
    $('sysModules').innerHTML = unescape(D.GetUserTabDesk(tabId).value);
    $('userModules').innerHTML = unescape(D.UserModuleList(tabId, 0).value);
}
function checked(name) { var a = [], b = document.getElementsByName(name); for (var i = 0; i < b.length; i++) if (b[i].checked) a.push(b[i].value); return a.join(','); }
function setModules() { if (!fail(D.UserModuleSet(checked('U_Module'), checked('S_Module'), tabId))) window.location = 'deskindex.aspx?TabID=' + tabId; }
function m_save() {
    if (!$('mName').value || !$('mUrl').value) { alert('请输入模块名称与网址！'); return; }
    var res = D.UserModuleSave(($('mID').value ? 'ID∝' + $('mID').value + '§' : '') + 'ModuleName∝' + $('mName').value.replace(/[§∝]/g, '') + '§ModuleUrl∝' + $('mUrl').value.replace(/[§∝]/g, '')
        + '§Height∝' + (parseInt($('mHeight').value, 10) || 200) + '§', tabId);
    if (fail(res)) return;
    $('userModules').innerHTML = unescape(eval(res.value).Module);
    $('mID').value = ''; $('mName').value = ''; $('mUrl').value = '';
}
function m_edit(i) { var b = $('U_Module_' + i); $('mID').value = b.value; $('mName').value = b.nextSibling.textContent; $('mUrl').value = b.getAttribute('url'); $('mHeight').value = b.getAttribute('atb'); }
function m_del(i) { if (confirm('删除这个自建模块？') && !fail(D.DelUserModule($('U_Module_' + i).value))) $('userModules').innerHTML = unescape(D.UserModuleList(tabId, 0).value); }
</script>
</body>
</html>
