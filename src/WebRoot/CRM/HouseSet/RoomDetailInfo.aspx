<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CRM.HouseSet.RoomDetailInfo" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>户型</title><style>body { font:13px sans-serif; }</style></head>
<body>
<form id="Form1" runat="server">
<p>户型名称 <input type="text" id="sRoomDetailName" runat="server" /></p>
<p>格局 <select id="sPatternID" runat="server"></select> 朝向 <select id="sTowardID" runat="server"></select></p>
<p>收费面积 <input type="text" id="iChargeArea" runat="server" /> 建筑面积 <input type="text" id="iBuildingArea" runat="server" /> 使用面积 <input type="text" id="iUsefulArea" runat="server" /></p>
<input type="button" value="保存" onclick="save()" /> <input type="button" value="返回" onclick="back()" />
</form>
<iframe id="work" name="work" style="display:none"></iframe>
<script type="text/javascript">
function back() { location = 'RoomDetailSet.aspx?HouseID=' + encodeURIComponent('<%= Request.QueryString["HouseID"] %>'); }
function save() {
    var ids = ['sRoomDetailName', 'sPatternID', 'sTowardID', 'iChargeArea', 'iBuildingArea', 'iUsefulArea'], p = [];
    if (!document.getElementById('sRoomDetailName').value) { alert('请输入户型名称！'); return; }
    for (var i = 0; i < ids.length; i++) p.push(ids[i] + '=' + document.getElementById(ids[i]).value.replace(/[|=]/g, ''));
    var f = document.createElement('form');
    f.method = 'post'; f.target = 'work'; f.action = 'SaveRoomDetail.aspx?Type=<%= OP_FLAG %>&RowID=<%= RowID %>';
    var h = document.createElement('input'); h.type = 'hidden'; h.name = 'params'; h.value = p.join('|'); f.appendChild(h);
    document.body.appendChild(f); f.submit();
}
function ExecuteOK(type) { alert('保存成功'); back(); }
function ExecuteError(msg) { alert(msg); }
</script>
</body>
</html>
