<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.NewMap.Index" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓位地图</title>
<style>body { font:13px sans-serif; } #map { position:relative; width:800px; height:420px; border:1px solid #999; }
.grave { position:absolute; width:54px; height:28px; border:1px solid #333; cursor:pointer; font-size:12px; text-align:center; } .Leged { display:inline-block; width:14px; height:14px; margin:0 3px; }</style>
</head>
<body>
<form id="form1" runat="server">
区域 <input id="houseName" size="30" /> <input type="button" id="btnLoad" value="打开地图" onclick="loadMap()" /> 操作员：<%= UserName %>
</form>
<div id="legend"></div>
<div id="map"></div>
<div id="choose" style="display:none;margin-top:6px">墓位 <span id="graveName"></span>：洽谈编号 <input id="NID" size="6" /> 墓型 <input id="RoomPatternID" size="6" />
<input type="button" id="btnChoose" value="选购" onclick="addChoose()" /> <span id="result" style="color:#c00"></span></div>
<script type="text/javascript">
var N = webroot.MausoleumManagement.NewMap.Index, curHouse = 0;
N.GetLeged(function (r) { document.getElementById('legend').innerHTML = r.value; });
function loadMap() {
    N.GetMapData(encodeURIComponent(document.getElementById('houseName').value), function (r) {
        var rows = r.value ? eval('(' + r.value + ')') : [], h = '', pos = {};
        if (rows.length == 0) { document.getElementById('map').innerHTML = '该区域还没有地图'; return; }
        var data = rows[0].MapData ? eval('(' + rows[0].MapData + ')') : [];
        for (var i = 0; i < data.length; i++) pos[data[i].id] = data[i];
        for (var i = 0; i < rows.length; i++) {
            var g = rows[i], p = pos[g.HouseID]; if (!g.HouseID || !p) continue;
            h += '<div class="grave" id="g' + g.HouseID + '" style="left:' + p.x + 'px;top:' + p.y + 'px;background:' + (g.Color || '#fff') + '" title="' + g.StatusName + '" onclick="pick(' + g.HouseID + ',\'' + g.ResName + '\')">' + g.ResName + '<br/>' + g.StatusName + '</div>';
        }
        document.getElementById('map').innerHTML = h;
    });
}
function pick(id, name) { curHouse = id; document.getElementById('graveName').innerHTML = name; document.getElementById('choose').style.display = ''; }
function addChoose() {
    var v = function (id) { return document.getElementById(id).value.replace(/[§∝]/g, ''); };
    N.AddChoose('NegotiationID∝' + v('NID') + '§HouseID∝' + curHouse + '§RoomPatternID∝' + v('RoomPatternID') + '§OpUserID∝<%= UserID %>§', document.getElementById('houseName').value, function (r) {
        document.getElementById('result').innerHTML = r.error ? r.error.Message : (r.value > 0 ? '已选购(' + r.value + ')' : '不能选购：墓位不可售或洽谈无效');
        loadMap();
    });
}
</script>
</body>
</html>
