<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Tomb.RoomPatternSet" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓式设置</title>
<style>body { font:13px sans-serif; } td, th { padding:3px 8px; border-bottom:1px solid #ddd; }</style>
<script type="text/javascript">
// 结点下墓位的墓式列表；点击墓式后按下拉框所选设置
var rowId = '<%= HttpUtility.JavaScriptStringEncode(rowId) %>';
function load() {
    var r = webroot.MausoleumManagement.Tomb.RoomPatternSet.Query(500, 1, rowId);
    var doc = new DOMParser().parseFromString(unescape(r.value), 'text/xml');
    var html = '<tr><th>序号</th><th>墓位</th><th>墓式</th><th>状态</th><th>穴数</th></tr>';
    var items = doc.getElementsByTagName('Item');
    for (var i = 0; i < items.length; i++) {
        html += '<tr>';
        for (var c = items[i].firstChild; c; c = c.nextSibling) if (c.nodeType == 1) html += '<td>' + c.textContent + '</td>';
        html += '</tr>';
    }
    document.getElementById('list').innerHTML = html;
}
function setRoomDesign(id, name, isArt, status, graveNum) {
    var sel = document.getElementById('ddlRoomDesign');
    if (!confirm('将“' + name + '”设为' + sel.options[sel.selectedIndex].text + '？')) return;
    var r = webroot.MausoleumManagement.Tomb.RoomPatternSet.SetRoomDesign(id, parseInt(sel.value, 10));
    if (r.error || r.value != '1') alert('设置失败。');
    load();
}
window.onload = load;
</script>
</head>
<body>
<form id="form1" runat="server">
<h3>墓式设置</h3>
设为：<asp:DropDownList id="ddlRoomDesign" runat="server" />（点击墓位的墓式设置）
<table id="list"></table>
</form>
</body>
</html>
