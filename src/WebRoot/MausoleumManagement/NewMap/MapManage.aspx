<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.NewMap.MapManage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>地图管理</title><style>body { font:13px sans-serif; }</style></head>
<body>
<form id="form1" runat="server">
区域 <input id="houseName" size="30" /> <input type="button" id="btnLoad" value="读取" onclick="load()" />
<div>地图数据(各墓位的位置，如 [{"id":4711,"x":20,"y":30}])<br /><textarea id="mapData" cols="90" rows="10"></textarea></div>
<input type="button" id="btnSave" value="保存" onclick="save()" /> <span id="result" style="color:#c00"></span>
</form>
<script type="text/javascript">
var G = webroot.MausoleumManagement.NewMap.MapManage;
function v(id) { return document.getElementById(id).value.replace(/[§∝]/g, ''); }
function load() { G.GetMapData(v('houseName'), function (r) { document.getElementById('mapData').value = r.value || ''; }); }
function save() { G.SaveMapData('HouseName∝' + v('houseName') + '§MapData∝' + v('mapData') + '§', function (r) { document.getElementById('result').innerHTML = r.error ? r.error.Message : (r.value == 1 ? '已保存' : '请输入区域'); }); }
</script>
</body>
</html>
