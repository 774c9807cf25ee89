<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Tomb.AddObject" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓位</title>
<style>body { font:13px sans-serif; } td { padding:3px; }</style>
</head>
<body>
<form id="ajaxForm" runat="server">
<h3><%= ResTip %></h3>
<input id="hidParentId" runat="server" type="hidden" />
<table>
<tr<%= PageTStyle %>><td>上级</td><td><input id="sParentName" runat="server" type="text" readonly="readonly" /></td></tr>
<tr style="display:none"><td>编号</td><td><input id="sHouseId" runat="server" type="text" /><input id="sRoomId" runat="server" type="text" /></td></tr>
<tr><td>墓位名称</td><td><input id="sResName" runat="server" type="text" /></td></tr>
<tr><td>状态</td><td><select id="status"><option value="1000000000">可售</option><option value="0000000000">未开放</option><option value="1001000000">销控</option><option value="2000000000">已售</option><option value="1100000000">预定</option><option value="1010000000">预留</option></select></td></tr>
<tr><td>穴数</td><td><%= graveNumHtml %></td></tr>
<tr><td>面积</td><td><input id="sSaleArea" runat="server" type="text" /></td></tr>
<tr><td>墓价</td><td><input id="price" type="text" /></td></tr>
<tr><td>客户ID</td><td><input id="customer" type="text" /></td></tr>
<tr><td>墓型价格</td><td><table id="prices"></table><input id="belong" type="text" /> <input type="button" value="选择墓型" onclick="openPatterns()" /></td></tr>
</table>
<input id="btnSave" type="button" value="保存" onclick="save()" />
</form>
<script type="text/javascript">
// Flag：Add 在本结点下添加墓位，Edit/Copy/View 修改、复制、查看本墓位；墓型价格行 id|墓型名|墓型ID||价格
var flag = '<%= HttpUtility.JavaScriptStringEncode(Flag) %>', houseId = '<%= HttpUtility.JavaScriptStringEncode(HouseId) %>';
var houseName = '<%= HttpUtility.JavaScriptStringEncode(HouseName) %>', ancestor = '<%= HttpUtility.JavaScriptStringEncode(AncestorID) %>';
var cls = webroot.MausoleumManagement.Tomb.AddObject;
function $(id) { return document.getElementById(id); }
function checkOne1(box) { var c = document.getElementsByName('graveNum'); for (var i = 0; i < c.length; i++) if (c[i] != box) c[i].checked = false; }
function graveNum() { var c = document.querySelectorAll('input[name=graveNum]:checked'); return c.length ? c[0].value : '1'; }
function addPrice(id, name, patternId, price) {
    var tr = $('prices').insertRow(-1);
    tr.setAttribute('data-id', id); tr.setAttribute('data-pattern', patternId);
    tr.innerHTML = '<td>' + name + '</td><td><input type="text" value="' + (price || '') + '" /></td><td><a href="javascript:void(0)">删除</a></td>';
    tr.cells[2].firstChild.onclick = function () {
        if (id != '0' && cls.DeleteRoomPatternPrice(id).value != 'success') { alert('删除失败。'); return; }
        tr.parentNode.removeChild(tr);
    };
}
function choosePattern(list) { for (var i = 0; i < list.length; i++) addPrice('0', list[i].name, list[i].id, ''); }
function openPatterns() { window.open('ChooseRoomPattern.aspx?BelongName=' + encodeURIComponent($('belong').value), 'pattern', 'width=600,height=400'); }
function init() {
    $('belong').value = houseName.split('-')[0];
    if (flag == 'Add') { $('hidParentId').value = houseId; $('sParentName').value = houseName; return; }
    var parts = unescape(cls.GetRoomInfo(houseId).value).split('§'), v = parts[0].split('|');
    if (v.length < 13) { alert(v[0]); return; }
    $('sRoomId').value = v[0]; $('sHouseId').value = v[1]; $('status').value = v[3];
    var g = document.querySelector('input[name=graveNum][value="' + v[4] + '"]'); if (g) g.checked = true;
    $('sSaleArea').value = v[5]; $('price').value = v[6]; $('customer').value = v[7]; $('sParentName').value = v[11]; $('sResName').value = v[12];
    var ids = ancestor.split('|').filter(function (x) { return x; });
    $('hidParentId').value = ids.length ? ids[ids.length - 1] : '0';
    for (var i = 1; i < parts.length; i++) { var p = parts[i].split('|'); addPrice(flag == 'Copy' ? '0' : p[0], p[1], p[3], p[2]); }
    if (flag == 'View') $('btnSave').style.display = 'none';
}
function save() {
    if (!$('sResName').value) { alert('请填写墓位名称。'); return; }
    var rows = $('prices').rows, prices = '';
    for (var i = 0; i < rows.length; i++)
        prices += [rows[i].getAttribute('data-id'), '', rows[i].getAttribute('data-pattern'), '', rows[i].cells[1].firstChild.value || '0'].join('|') + '§';
    var customer = parseInt($('customer').value || '0', 10) || 0, r;
    if (flag == 'Edit')
        r = cls.ModifyRoomInfi([houseId, graveNum(), $('sResName').value, $('status').value, $('sSaleArea').value || '0', $('price').value || '0', customer].join('|') + '§' + prices);
    else
        r = cls.AddRoomInfo([$('hidParentId').value, $('sResName').value, graveNum(), customer, $('status').value, $('sSaleArea').value || '0', $('price').value || '0'].join('|') + '§' + prices);
    if (r.error || r.value != 'success') { alert('保存失败：' + (r.error ? r.error.Message : r.value)); return; }
    alert('已保存。');
    if (parent != window && parent.refreshTree) parent.refreshTree();
}
window.onload = init;
</script>
</body>
</html>
