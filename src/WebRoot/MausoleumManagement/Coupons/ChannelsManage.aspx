<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Coupons.ChannelsManage" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>渠道推介人</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; } #tree { float:left; width:220px; } #main { margin-left:230px; } .sel { background:#cde; } #tree a { cursor:pointer; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
</head>
<body>
<form id="paramForm" runat="server"></form>
<div id="tree"><b>渠道</b><div id="node0"></div>
渠道名称 <input id="ChannelsName" size="12" /><br />
<input type="button" id="btnAddChannel" value="添加下级" onclick="addChannel()" /> <input type="button" id="btnEditChannel" value="改名" onclick="editChannel()" /> <input type="button" id="btnDelChannel" value="删除" onclick="delChannel()" /></div>
<div id="main">
推介人/渠道编号/手机 <input id="sText" /> <input type="button" id="btnSearch" value="查询" onclick="grid.load($v('sText'), 1)" /> <input type="button" id="btnExcel" value="导出Excel" onclick="go('ChannelsManage.aspx?toexcel=1&Condition=' + encodeURIComponent(encodeURIComponent($v('sText'))))" />
<div id="grid"></div>
<fieldset><legend>推介人</legend><input type="hidden" id="IntroID" />
姓名 <input id="UserName" /> 渠道编号 <input id="ChannelsNo" /> 身份证号 <input id="CardID" /><br />
账户类型 <select id="BankType"></select> 账号 <input id="BankNo" /> 手机 <input id="MobilePhone" /> 电话 <input id="Phone" /><br />
<input type="button" id="btnAddIntro" value="新增推介人" onclick="saveIntroduce(0)" /> <input type="button" id="btnSaveIntro" value="保存修改" onclick="saveIntroduce(1)" /> <input type="button" id="btnDelIntro" value="删除推介人" onclick="delIntroduce()" /></fieldset>
</div>
<script type="text/javascript">
var P = webroot.MausoleumManagement.Coupons.ChannelsManage, cur = 0;
var grid = new Grid('grid', P.GetIntroduce, ['', '序号', '推介人', '渠道', '渠道编号', '身份证号', '账户类型', '账号', '手机', '电话', '操作'], 20);
// 渠道树：AjaxHandler.ashx?ID= 给出下级渠道
function loadNode(pid) {
    var x = new XMLHttpRequest(); x.open('GET', 'AjaxHandler.ashx?ID=' + pid, false); x.send();
    var items = x.responseXML.getElementsByTagName('item'), h = '';
    for (var i = 0; i < items.length; i++) {
        var id = items[i].getAttribute('id');
        h += '<div style="margin-left:12px"><a id="ch' + id + '" onclick="pick(' + id + ')">' + (items[i].getAttribute('child') == '1' ? '+ ' : '- ') + items[i].getAttribute('text') + '</a><div id="node' + id + '"></div></div>';
    }
    document.getElementById('node' + pid).innerHTML = h;
}
function pick(id) {
    var old = document.querySelector('#tree .sel'); if (old) old.className = '';
    cur = id; document.getElementById('ch' + id).className = 'sel';
    var c = JSON.parse(P.GetChannels(id).value || '[]'); $s('ChannelsName', c.length ? c[0].ChannelsName : '');
    loadNode(id); grid.load(String(id), 1);
}
function addChannel() { if (!$v('ChannelsName')) return alert('请输入渠道名称！'); P.DoAdd(kv(['ChannelsName']) + 'ParentID∝' + cur + '§'); reloadTree(); }
function editChannel() { if (!cur) return alert('请选择渠道！'); P.DoModify(kv(['ChannelsName']) + 'ID∝' + cur + '§'); reloadTree(); }
function delChannel() { if (!cur || !confirm('删除该渠道？')) return; var a = answer(P.DoDelete(cur)); alert(a.text); if (a.code == '0') { cur = 0; reloadTree(); } }
function reloadTree() { loadNode(0); if (cur && document.getElementById('ch' + cur)) pick(cur); }
var introFields = ['UserName', 'ChannelsNo', 'CardID', 'BankType', 'BankNo', 'MobilePhone', 'Phone'];
function editIntroduce(id, visible) {
    var r = JSON.parse(P.GetIntroduceById(id).value || '[]')[0] || {};
    $s('IntroID', id); fill(r, introFields);
    document.getElementById('btnDelIntro').style.display = visible ? '' : 'none';
}
function saveIntroduce(edit) {
    if (!$v('UserName')) return alert('请输入推介人姓名！');
    if (!cur) return alert('请选择渠道！');
    var data = kv(introFields) + 'ChannelsID∝' + cur + '§';
    var a = answer(edit ? P.DoEditIntroduce($v('IntroID'), data) : P.DoAddIntroduce(data)); alert(a.text); grid.load(String(cur), 1);
}
function delIntroduce() { if ($v('IntroID') && confirm('删除该推介人？')) { alert(P.DoDeleteIntroduce($v('IntroID')).value == 1 ? '删除成功！' : '不能删除！'); grid.load(String(cur), 1); } }
var banks = JSON.parse(P.GetBankType().value || '[]'), bh = '<option value=""></option>';
for (var i = 0; i < banks.length; i++) bh += '<option value="' + banks[i].ParamValue + '">' + banks[i].ParamValueName + '</option>';
document.getElementById('BankType').innerHTML = bh;
loadNode(0);
grid.load('', 1);
</script>
</body>
</html>
