<%@ Page Language="C#" AutoEventWireup="false" Inherits="webroot.MausoleumManagement.Tomb.RoomDetailSet" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓型</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="form1" runat="server">
<h3>墓型</h3>
<input type="button" value="新增墓型" id="btnAdd" onclick="addRoomDetail()" />
</form>
<div id="grid"></div>
<script type="text/javascript">
// 结点的墓型列表；新增、修改在 RoomDetailInfo，删除在此
var rowId = '<%= HttpUtility.JavaScriptStringEncode(rowId) %>', L = webroot.MausoleumManagement.Tomb.RoomDetailSet;
var grid = new Grid('grid', L.Query, ['序号', '结点', '所属区域', '墓型', '面积', '穴数', '价格区间', '颜色', '材质', '操作'], 20);
function hidden(id) { var e = document.getElementById(id); return e ? e.value : ''; }
function info(q) { location.href = 'RoomDetailInfo.aspx?' + q + '&HouseID=' + rowId + '&HouseName=' + encodeURIComponent(hidden('hHouseName')) + '&PrecinctID=' + hidden('hPrecinctId'); }
function addRoomDetail() { info('OP_FLAG=Add&RowId=' + rowId); }
function modifyInfo(id) { info('OP_FLAG=Edit&RowId=' + id); }
function deleteInfo(id) {
    if (!confirm('删除此墓型？')) return;
    if (L.DeletePattern(String(id)).value != 'success') alert('删除失败：墓型已有墓位使用。');
    grid.load(rowId, 1);
}
grid.load(rowId, 1);
if (L.GetResKind(rowId).value == '5') document.getElementById('btnAdd').disabled = true;
</script>
</body>
</html>
