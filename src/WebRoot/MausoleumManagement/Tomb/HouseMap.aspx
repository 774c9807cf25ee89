<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Tomb.HouseMap" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓位地图</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<style>
body { font:13px sans-serif; } .Area,.Block,.Unit,.Room,.House,.item { display:inline-block; margin:2px; padding:3px 6px; border:1px solid #999; cursor:pointer; }
.Floor { display:block; } .FloorBox,.UnitBox { display:block; margin:4px 0; } .Leged { display:inline-block; width:14px; height:14px; margin:0 3px; }
#side { float:left; width:300px; height:560px; } #main { margin-left:310px; } #action { border:1px solid #ccc; padding:6px; margin-top:8px; display:none; }
</style>
</head>
<body>
<form id="form1" runat="server">
<iframe id="idx" name="idx" src="HouseMapIndex.aspx" style="float:left;width:300px;height:560px;border:1px solid #ccc"></iframe>
<div id="main">
<div><a href="javascript:GetHouseMap(0)">地图首页</a> | <a href="javascript:_Map.Table.Get(0)">在管项目</a> | <a href="../NewMap/Index.aspx">HTML 地图</a> | <a href="../NewMap/MapManage.aspx">地图管理</a> <span id="count"></span></div>
<div id="map"></div>
<div id="legend"></div>
<div id="table"></div>
<div id="action">
  <div id="roomInfo"></div>
  <div id="patterns"></div>
  <div>洽谈编号 <input id="NID" size="6" onchange="showNegotiation()" /> <span id="negotiation"></span>
   预留 <input id="ObligateStartDate" size="10" /> 至 <input id="ObligateEndDate" size="10" /> 备注 <input id="Remark" /></div>
  <div>销控为 <select id="Op"><option value="1001000000">销控</option><option value="1001100000">销控预定</option><option value="1001110000">销控已售</option><option value="1000000000">撤控(可售)</option></select>
   客户 <input id="CustomerName" size="8" /> 折扣 <input id="Discount" size="4" /> 实收 <input id="ActualChargeSum" size="8" /></div>
  <div><%= GetMenuPermission() %></div>
  <div id="result" style="color:#c00"></div>
</div>
<div id="editor" style="display:none;border:1px solid #ccc;padding:6px;margin-top:8px">
  地图属性 <input id="MapAttribute" type="text" runat="server" /> 类型属性 <input id="TypeAttribute" type="text" runat="server" />
  <input type="button" value="保存缩放" onclick="saveZoom()" />
  <div>上传地图：显示类别 <input id="upKind" value="2,3,4,5" size="8" /> 类型 <input id="upType" size="2" /> <input type="file" id="upFile" />
  <input type="button" value="上传" onclick="uploadMap()" /> <span id="upResult"></span></div>
  <iframe name="upFrame" style="display:none"></iframe>
</div>
</div>
</form>
<script type="text/javascript">
var M = WebRoot.MausoleumManagement.Tomb.HouseMap, _Right = {}, curMap = 0, curHouse = 0, menuID = '<%= MenuID %>';
<%= GetRight %>
function run(url) { url = String(url || ''); if (url.indexOf('javascript:') == 0) eval(url.substr(11)); }
function drawMap(xml) {
    var parts = unescape(xml).split('§'), doc = new DOMParser().parseFromString(parts[0].replace(/"(?=[A-Za-z_]+=")/g, '" '), 'text/xml'), map = doc.documentElement, h = '';
    if (!map || map.nodeName != 'map') { document.getElementById('map').innerHTML = '没有地图'; return; }
    curMap = map.getAttribute('HouseID') || 0;
    h += '<div>地图文件：' + map.getAttribute('map_file') + '</div>';
    var items = doc.querySelectorAll('area,movie');
    for (var i = 0; i < items.length; i++) {
        var a = items[i], d = a.getElementsByTagName('description')[0];
        h += '<span class="item" style="background:' + (a.getAttribute('color') || '#fff') + '" title="' + (a.getAttribute('title') || '') + (d ? d.textContent.replace(/&#13;/g, '\n') : '') + '" onclick="run(\'' + String(a.getAttribute('url') || '').replace(/'/g, "\\'") + '\')">' + (a.getAttribute('title') || a.getAttribute('resname') || '') + '</span>';
    }
    var labels = doc.getElementsByTagName('label');
    for (var i = 0; i < labels.length; i++) h += '<div><b>' + labels[i].textContent + '</b></div>';
    document.getElementById('map').innerHTML = h;
    var lg = doc.getElementsByTagName('legend')[0];
    document.getElementById('legend').innerHTML = lg ? lg.textContent : '';
    document.getElementById('count').innerHTML = parts.length > 1 ? '查到 ' + parts[1] + ' 个墓位' : '';
}
function GetHouseMap(id) { M.GetHouseMap(id + '|0', function (r) { if (r.error) alert(r.error.Message); else drawMap(r.value); }); }
function GetHouse(id, kind) { _Map.Table.Get(id); }
function OpenBlock(id) { M.GetBlockInfo(id, function (r) { document.getElementById('table').innerHTML = '艺术区块：' + (r.value || '无'); }); }
var curTable = 0, _Map = { Table: { Get: function (id) {
    curTable = id;
    M.GetHouseData(id + '|0|1', function (r) {
        if (r.error) { alert(r.error.Message); return; }
        var o = eval(unescape(r.value));
        document.getElementById('table').innerHTML = '<h4>' + o.HouseName + '</h4>' + unescape(o.Content);
        var hidden = document.getElementById('table').querySelectorAll('[style*="display:none"]');
        for (var i = 0; i < hidden.length; i++) hidden[i].style.display = '';
    });
} } };
function QueryRoom(name) { if (frames.idx.checkByName) frames.idx.checkByName(name); }
function Search(val) { M.GetSearchHouseMap(val, String(curMap || 0), function (r) { if (r.error) alert(r.error.Message); else drawMap(r.value); }); }
function OpenAction(id, keep) {
    curHouse = id;
    M.GetHouseRoomInfo(String(id), function (r) {
        var f = unescape(r.value).split('§'), n = ['墓位', '状态', '墓型', '材料', '所属', '穴数', '客户', '墓价', '折扣', '应收', '实收', '业务员', '墓式', '图片', '买受人'], h = '';
        for (var i = 0; i < f.length; i++) if (f[i] && i != 13) h += n[i] + '：<span id="ri' + i + '">' + f[i] + '</span>　';
        document.getElementById('roomInfo').innerHTML = h;
        document.getElementById('action').style.display = 'block';
        if (!keep) document.getElementById('result').innerHTML = '';
    });
    M.GetRoomPatternList(String(id), function (r) { document.getElementById('patterns').innerHTML = unescape(r.value); });
}
function setPrice(pid) { $s('ActualChargeSum', document.getElementById('lblRoomPatternPrice_' + pid).innerHTML); }
function pattern() { var c = document.querySelector('input[name=rdoRoomPattern]:checked'); return c ? c.value : ''; }
function $v(id) { return document.getElementById(id).value; }
function $s(id, v) { document.getElementById(id).value = v; }
function done(r) { var v = r.error ? r.error.Message : unescape(r.value); v = v.substr(v.indexOf('|') + 1); document.getElementById('result').innerHTML = v; OpenAction(curHouse, true); if (curTable) _Map.Table.Get(curTable); }
function showNegotiation() { M.GetNegotiationInfo($v('NID'), function (r) { document.getElementById('negotiation').innerHTML = unescape(r.value).replace('§', ' '); }); }
function doUnDo() { M.SaveHouseRoomStatus(String(curHouse), $v('Op'), pattern(), $v('Discount'), $v('ActualChargeSum'), $v('CustomerName'), '', $v('Remark'), done); }
function doChoose() { M.SaveHouseRoomChoose($v('NID'), String(curHouse), '0', '', '', $v('Remark'), pattern(), done); }
function doPreChoose() { M.SaveHouseRoomChoose($v('NID'), String(curHouse), '1', $v('ObligateStartDate'), $v('ObligateEndDate'), $v('Remark'), pattern(), done); }
function doPreBuy() { location.href = '../Sales/PreBuyDetail.aspx?NID=' + $v('NID') + '&HouseID=' + curHouse; }
function doTombBuy() { location.href = '../Sales/TombBuyDetail.aspx?NID=' + $v('NID') + '&HouseID=' + curHouse; }
function loadTombList(pid) { M.GetTombListByPatternID(pid, menuID, function (r) { document.getElementById('table').innerHTML = unescape(r.value); }); }
function doChooseFromPattern(houseId) { OpenAction(houseId); }
function doBuyFromPattern(houseId) { OpenAction(houseId); }
function saveZoom() { M.SetHouseZoomInfo(curMap + '|' + $v('MapAttribute'), function (r) { document.getElementById('upResult').innerHTML = unescape(r.value) || '已保存'; }); }
function uploadMap() {
    var f = document.createElement('form'), file = document.getElementById('upFile');
    f.method = 'post'; f.enctype = 'multipart/form-data'; f.target = 'upFrame';
    f.action = 'FlashUpload.aspx?HouseID=' + curMap + '&ShowResKind=' + encodeURIComponent($v('upKind')) + '&MapType=' + $v('upType');
    var a = document.createElement('input'); a.name = 'MapAttribute'; a.value = $v('MapAttribute'); f.appendChild(a);
    var t = document.createElement('input'); t.name = 'TypeAttribute'; t.value = $v('TypeAttribute'); f.appendChild(t);
    var p = file.parentNode, next = file.nextSibling; file.name = 'MapFile'; f.appendChild(file); document.body.appendChild(f); f.submit(); p.insertBefore(file, next); document.body.removeChild(f);
}
function saveResult(msg) { document.getElementById('upResult').innerHTML = msg ? msg : '地图已上传'; GetHouseMap(curMap); }
if ('<%= EditMap %>' == '1') document.getElementById('editor').style.display = '';
GetHouseMap(0);
</script>
</body>
</html>
