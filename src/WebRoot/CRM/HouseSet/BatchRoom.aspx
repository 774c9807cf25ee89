<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CRM.HouseSet.BatchRoom" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>批量生成房间</title>
<style>body { font:13px sans-serif; } input[type=text] { width:60px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<p>在 <img src="<%= ImgPath %>" alt="" /> <span id="ParentObjectLabel" runat="server"></span> 下批量生成</p>
<table>
<tr id="tr_building_1"><td><label><input type="checkbox" id="cb_building" checked="checked" />生成大楼</label></td></tr>
<tr id="tr_building_2"><td>起始号 <input type="text" id="iBuildingBegin" value="1" /> 栋数 <input type="text" id="iBuildingCount" value="1" /></td></tr>
<tr id="tr_building_3"><td>名称前缀 <input type="text" id="sBuildingPrefix" /> 后缀 <input type="text" id="sBuildingPostfix" value="号楼" /></td></tr>
<tr id="tr_floor_1"><td><label><input type="checkbox" id="cb_floor" checked="checked" />生成单元</label></td></tr>
<tr id="tr_floor_2"><td>起始号 <input type="text" id="iFloorBegin" value="1" /> 单元数 <input type="text" id="iFloorCount" value="1" /></td></tr>
<tr id="tr_floor_3"><td>名称前缀 <input type="text" id="sFloorPrefix" /> 后缀 <input type="text" id="sFloorPostfix" value="单元" /></td></tr>
<tr><td>房间：起始楼层 <input type="text" id="iLayerBegin" value="1" /> 层数 <input type="text" id="iLayerCount" value="1" />
 每层起始户号 <input type="text" id="iRoomBegin" value="1" /> 每层户数 <input type="text" id="iRoomCount" value="1" /></td></tr>
<tr><td>户型模板 <select id="sRoomDetailID" runat="server"><option value="">(无)</option></select> 房型 <select id="sHouseType" runat="server"></select></td></tr>
</table>
<input type="button" id="btnSave" value="生成" onclick="save()" />
<input type="button" value="返回" onclick="location = 'HouseResult.aspx?HouseID=<%= ParentID %>'" />
</form>
<iframe id="work" name="work" style="display:none"></iframe>
<script type="text/javascript">
<asp:PlaceHolder id="jsHolder" runat="server" />
function v(id) { return encodeURIComponent(document.getElementById(id).value); }
function save() {
    var q = 'ParentID=<%= ParentID %>&ParentResIDs=' + encodeURIComponent('<%= ParentResIDs %>')
        + '&IsBuilding=' + (cb_building.checked ? 1 : 0) + '&IsFloor=' + (cb_floor.checked ? 1 : 0) + '&IsLayer=1';
    var ids = ['iBuildingBegin', 'iBuildingCount', 'sBuildingPrefix', 'sBuildingPostfix', 'iFloorBegin', 'iFloorCount', 'sFloorPrefix',
        'sFloorPostfix', 'iLayerBegin', 'iLayerCount', 'iRoomBegin', 'iRoomCount', 'sRoomDetailID', 'sHouseType'];
    for (var i = 0; ids.length > i; i++) q += '&' + ids[i] + '=' + v(ids[i]);
    document.getElementById('btnSave').disabled = true;
    document.getElementById('work').src = 'SaveBatchRoom.aspx?' + q;
}
function ExecuteSuccess(path) { alert('生成完成'); if (parent.TreeFrame) parent.TreeFrame.location.reload(); location = 'HouseResult.aspx?HouseID=<%= ParentID %>'; }
function ExecuteError(msg) { alert(msg); document.getElementById('btnSave').disabled = false; }
</script>
</body>
</html>
