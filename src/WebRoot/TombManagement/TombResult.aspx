<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.TombManagement.TombResult" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓区结构</title>
<style>body { font:13px sans-serif; } a { display:inline-block; margin:3px 8px 3px 0; } a[disabled] { color:#999; pointer-events:none; }</style>
<script type="text/javascript">
// 树结点面板：按结点类型可用的操作链接；删除结点后刷新树
var houseId = '<%= HttpUtility.JavaScriptStringEncode(houseId) %>', precinctId = '<%= HttpUtility.JavaScriptStringEncode(precinctId) %>', resKind = '<%= HttpUtility.JavaScriptStringEncode(resKind) %>';
var tomb = '../MausoleumManagement/Tomb/';
function addNode(kind) { location.href = tomb + 'AddHouseInfo.aspx?HouseId=' + (kind == 1 ? '0' : houseId) + '&Flag=Add&ResKind=' + kind + '&PrecinctId=' + (kind == 1 ? '' : precinctId); }
function addTomb() { location.href = tomb + 'AddObject.aspx?HouseId=' + houseId + '&Flag=Add'; }
function editSelf(flag) { location.href = tomb + (resKind == '5' ? 'AddObject.aspx' : 'AddHouseInfo.aspx') + '?HouseId=' + houseId + '&Flag=' + flag + '&ResKind=' + resKind + '&PrecinctId=' + precinctId; }
function go(page) { location.href = tomb + page + '?TombID=' + houseId; }
function del() {
    if (!confirm('删除“' + document.getElementById('name').innerText + '”？')) return;
    var r = WebRoot.TombManagement.TombResult.Delete(parseInt(houseId, 10));
    if (r.error || r.value != '1') { alert('删除失败：有下级结点或墓位已选购、签约。'); return; }
    alert('已删除。');
    if (parent != window && parent.refreshTree) parent.refreshTree(); else location.href = 'TombResult.aspx';
}
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:HiddenField id="hdnTombID" runat="server" /><asp:HiddenField id="hdnTombKind" runat="server" />
<h3 id="name"><asp:Literal id="litTombName" runat="server" /></h3>
<div>本结点：
<a id="LinkViewSelf" runat="server" href="javascript:editSelf('View')" disabled="true">查看</a>
<a id="LinkSelf" runat="server" href="javascript:editSelf('Edit')" disabled="true">修改</a>
<a id="LinkCopy" runat="server" href="javascript:editSelf('Copy')" disabled="true">复制</a>
<a id="LinkDel" runat="server" href="javascript:del()" disabled="true">删除</a></div>
<div>添加：
<a id="LinkMuQu" runat="server" href="javascript:addNode(1)" disabled="true">墓区(顶级)</a>
<a id="LinkYuan" runat="server" href="javascript:addNode(2)" disabled="true">苑</a>
<a id="LinkQu" runat="server" href="javascript:addNode(3)" disabled="true">区</a>
<a id="LinkPai" runat="server" href="javascript:addNode(4)" disabled="true">排</a>
<a id="LinkZang" runat="server" href="javascript:addNode(6)" disabled="true">葬</a>
<a id="LinkKuai" runat="server" href="javascript:addNode(7)" disabled="true">块</a>
<a id="LinkMuWei" runat="server" href="javascript:addTomb()" disabled="true">墓位</a></div>
<div>墓位：
<a id="LinkBatchTomb" runat="server" href="javascript:go('BatchCreateTomb.aspx')" disabled="true">批量建墓位</a>
<a id="LinkUpdateTomb" runat="server" href="javascript:go('BatchModifyTomb.aspx')" disabled="true">批量修改</a>
<a id="LinkRoomDetail" runat="server" href="javascript:go('RoomDetailSet.aspx')" disabled="true">墓型</a>
<a id="LinkRoomDesign" runat="server" href="javascript:go('RoomPatternSet.aspx')" disabled="true">墓式</a></div>
</form>
</body>
</html>
