<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Tomb.HouseMapIndex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓位查询</title>
<style>body { font:13px sans-serif; } .tList li { cursor:pointer; } .tTitle { font-weight:bold; }</style>
</head>
<body>
<form id="form1" runat="server">
<div><b>墓位状态</b><br /><%= htmlStatus %></div>
<div><b>墓式</b><br /><%= htmlIsArt %></div>
<div><b>穴数</b><br /><%= htmlGraveNum %></div>
<div>墓价 <input id="minPrice" size="6" /> 至 <input id="maxPrice" size="6" /></div>
<div><input type="button" id="btnSearch" value="查询" onclick="doSearch()" /></div>
<div><b>墓型</b> 结点 <input id="patternHouse" size="5" value="1" /> <input type="button" value="载入" onclick="loadPatterns()" /> <span id="houseName"></span></div>
<div id="patterns"><%= htmlPattern %></div>
</form>
<script type="text/javascript">
var I = WebRoot.MausoleumManagement.Tomb.HouseMapIndex;
function values(name) { var a = document.getElementsByName(name), s = ''; for (var i = 0; i < a.length; i++) if (a[i].checked) s += a[i].value + ','; return s; }
function nums(s) { var a = s.split(','), min = '', max = ''; for (var i = 0; i < a.length; i++) if (a[i] != '') { if (min == '' || +a[i] < +min) min = a[i]; if (max == '' || +a[i] > +max) max = a[i]; } return [min, max]; }
function doSearch() {
    var n = nums(values('ckGraveNum'));
    parent.Search(values('roomStatus') + '|' + values('ckRoomDesign') + '|' + document.getElementById('minPrice').value + '|' + document.getElementById('maxPrice').value + '|' + n[0] + '|' + n[1]);
}
function checkByName(name) {
    var a = document.getElementsByName('roomStatus');
    for (var i = 0; i < a.length; i++) a[i].checked = document.querySelector('label[for=' + a[i].id + ']').textContent == name;
    doSearch();
}
function loadPatterns() {
    var id = document.getElementById('patternHouse').value;
    I.GetHouseInfoByHouseId(parseInt(id, 10) || 0, function (r) { document.getElementById('houseName').innerHTML = r.value || ''; });
    I.GetPatternHtmlList(id, function (r) { document.getElementById('patterns').innerHTML = unescape(r.value); bind(); });
}
function bind() { var li = document.querySelectorAll('#patterns li'); for (var i = 0; i < li.length; i++) li[i].onclick = function () { parent.loadTombList(this.getAttribute('value')); }; }
bind();
</script>
</body>
</html>
