<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Tomb.AddHouseInfo" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓区结点</title>
<style>body { font:13px sans-serif; } td { padding:3px; }</style>
</head>
<body>
<form id="ajaxForm" runat="server">
<h3><%= Flag == "Edit" ? "修改" : Flag == "View" ? "查看" : "添加" %><%= ResTip %>结点</h3>
<input id="sHouseName" runat="server" type="text" style="display:none" /><input id="Hidden2" runat="server" type="hidden" /><input id="hidParentId" runat="server" type="hidden" />
<table>
<tr<%= PageTStyle %>><td>上级</td><td><input id="sParentName" runat="server" type="text" readonly="readonly" /></td></tr>
<tr><td>编号</td><td><input id="sResId" runat="server" type="text" /></td></tr>
<tr><td>名称</td><td><input id="sResName" runat="server" type="text" /></td></tr>
<tr><td>顺序</td><td><input id="sOrderId" runat="server" type="text" /></td></tr>
<tr><td>说明</td><td><textarea id="comment" rows="3" cols="40"></textarea></td></tr>
</table>
<input id="btnSave" type="button" value="保存" onclick="save()" />
</form>
<script type="text/javascript">
// Flag：Add 在本结点下添加，Edit 修改本结点，View 查看，Copy 以本结点为样在同一上级下添加
var flag = '<%= HttpUtility.JavaScriptStringEncode(Flag) %>', houseId = '<%= HttpUtility.JavaScriptStringEncode(HouseId) %>';
var resKind = '<%= HttpUtility.JavaScriptStringEncode(ResKind) %>', precinctId = '<%= HttpUtility.JavaScriptStringEncode(PrecinctId) %>';
var houseName = '<%= HttpUtility.JavaScriptStringEncode(HouseName) %>', ancestor = '<%= HttpUtility.JavaScriptStringEncode(AncestorID) %>';
var cls = webroot.MausoleumManagement.Tomb.AddHouseInfo;
function $(id) { return document.getElementById(id); }
function init() {
    if (flag == 'Add') { $('hidParentId').value = houseId || '0'; $('sParentName').value = houseName; return; }
    var v = unescape(cls.GetHouseInfo(houseId).value).split('|');
    if (v.length < 6) { alert(v[0]); return; }
    $('sResName').value = v[1]; $('sResId').value = v[3]; $('sOrderId').value = v[4]; $('comment').value = v[5];
    var ids = ancestor.split('|').filter(function (x) { return x; });
    $('hidParentId').value = ids.length ? ids[ids.length - 1] : '0';
    $('sParentName').value = v[2].substring(0, v[2].length - v[1].length - 1);
    if (flag == 'View') { $('btnSave').style.display = 'none'; }
}
function save() {
    if (!$('sResName').value) { alert('请填写名称。'); return; }
    var order = parseInt($('sOrderId').value || '0', 10) || 0, r;
    if (flag == 'Edit')
        r = cls.ModifyHouse([houseId, $('sResId').value, $('sResName').value, order, $('comment').value].join('|'));
    else
        r = cls.AddHouse([resKind, $('sResName').value, $('hidParentId').value, precinctId || '0', $('sResId').value, order, $('comment').value].join('|'));
    if (r.error || r.value != 'success') { alert('保存失败。'); return; }
    alert('已保存。');
    if (parent != window && parent.refreshTree) parent.refreshTree();
}
window.onload = init;
</script>
</body>
</html>
