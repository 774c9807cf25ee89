<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Tomb.BatchModifyTomb" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>批量修改墓位</title>
<style>body { font:13px sans-serif; } td, th { padding:3px 8px; border-bottom:1px solid #ddd; }</style>
</head>
<body>
<form id="form1" runat="server">
<h3 id="title"></h3>
<table id="list"></table>
</form>
<script type="text/javascript">
// 结点下的墓位：ID|名称|全称|状态|穴数|墓型|墓价，逐个打开修改
var L = webroot.MausoleumManagement.Tomb.BatchModifyTomb, id = parseInt((/[?&]TombID=(\d+)/.exec(location.search) || [0, '0'])[1], 10);
document.getElementById('title').innerText = L.GetHouseName(id).value + ' 的墓位';
var rows = (L.GetRoomInfo(id).value || '').split('§'), html = '<tr><th>墓位</th><th>状态</th><th>穴数</th><th>墓型</th><th>墓价</th><th></th></tr>';
for (var i = 0; i < rows.length; i++) {
    if (!rows[i]) continue;
    var v = rows[i].split('|');
    html += '<tr><td>' + v[2] + '</td><td>' + v[3] + '</td><td>' + v[4] + '</td><td>' + v[5] + '</td><td>' + v[6] + '</td><td><a href="AddObject.aspx?Flag=Edit&HouseId=' + v[0] + '">修改</a></td></tr>';
}
document.getElementById('list').innerHTML = html;
</script>
</body>
</html>
