<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.MausoleumManagement.Tomb.RoomDetailInfo" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓型</title>
<style>body { font:13px sans-serif; } td { padding:3px; }</style>
</head>
<body>
<form id="form1" runat="server">
<h3><%= OP_FLAG == "Edit" ? "修改墓型" : "新增墓型" %></h3>
<table>
<tr><td>墓型编号</td><td><input id="PatternID" type="text" /></td></tr>
<tr><td>墓型名称</td><td><input id="RoomPatternName" type="text" /></td></tr>
<tr><td>所属区域</td><td><input id="BelongHouseName" type="text" /></td></tr>
<tr><td>面积</td><td><input id="SaleArea" type="text" /></td></tr>
<tr><td>穴数</td><td><%= graveNumHtml %></td></tr>
<tr><td>价格区间</td><td><input id="PriceRange" type="text" /></td></tr>
<tr><td>材质</td><td><input id="Remark" type="text" /></td></tr>
<tr><td>颜色</td><td><input id="HouseColor" type="text" /></td></tr>
<tr><td>墓型图</td><td id="pic1"></td></tr>
<tr><td>正面图</td><td id="pic2"></td></tr>
</table>
<input type="button" value="保存" onclick="save()" /> <input type="button" value="返回" onclick="back()" />
</form>
<script type="text/javascript">
// OP_FLAG Add：RowId 为结点；Edit：RowId 为墓型
var flag = '<%= HttpUtility.JavaScriptStringEncode(OP_FLAG) %>', rowId = '<%= HttpUtility.JavaScriptStringEncode(RowID) %>';
var houseName = '<%= HttpUtility.JavaScriptStringEncode(houseName) %>', precinctId = '<%= HttpUtility.JavaScriptStringEncode(precinctId) %>';
var houseId = (/[?&]HouseID=(\d+)/.exec(location.search) || [0, rowId])[1], L = WebRoot.MausoleumManagement.Tomb.RoomDetailInfo;
var fields = ['PatternID', 'RoomPatternName', 'SaleArea', 'GraveNum', 'PriceRange', 'Remark', 'BelongHouseName', 'HouseColor'];
function $(id) { return document.getElementById(id); }
function checkOne(box) { var c = document.getElementsByName('graveNum'); for (var i = 0; i < c.length; i++) if (c[i] != box) c[i].checked = false; }
function openPic(url) { window.open(decodeURIComponent(url)); }
function deleteFile(id, which, n) { if (unescape(L.DeleteFile(id).value) == 'success') $('pic' + which).innerHTML = ''; }
function back() { location.href = 'RoomDetailSet.aspx?TombID=' + houseId; }
function save() {
    var g = document.querySelector('input[name=graveNum]:checked');
    if (!$('PatternID').value || !$('RoomPatternName').value) { alert('请填写墓型编号与名称。'); return; }
    var s = [$('PatternID').value, $('RoomPatternName').value, $('BelongHouseName').value, $('SaleArea').value, g ? g.value : '',
             $('PriceRange').value, $('Remark').value, precinctId || '0', houseId, $('HouseColor').value].join('|');
    var r = unescape(L.AddRoomPattern(s, flag == 'Edit' ? 1 : 0).value);
    if (r != 'success') { alert('保存失败：' + r); return; }
    back();
}
if (flag == 'Edit') {
    var v = unescape(L.GetRoomPattern(parseInt(rowId, 10)).value).split('|');
    for (var i = 0; i < 8; i++) if (fields[i] != 'GraveNum') $(fields[i]).value = v[i];
    var b = document.querySelector('input[name=graveNum][value="' + v[3] + '"]'); if (b) b.checked = true;
    $('pic1').innerHTML = v[8]; $('pic2').innerHTML = v[9];
    $('PatternID').readOnly = true;
} else $('BelongHouseName').value = houseName;
</script>
</body>
</html>
