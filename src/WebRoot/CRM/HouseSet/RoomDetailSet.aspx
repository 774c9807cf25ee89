<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CRM.HouseSet.RoomDetailSet" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>户型设置</title>
<style>body { font:13px sans-serif; } td, th { padding:2px 8px; } .Row2 { background:#eef; }</style>
<script type="text/javascript">
function addInfo() { location = 'RoomDetailInfo.aspx?OP_FLAG=2&HouseID=<%= HouseID %>'; }
function modifyInfo(id) { location = 'RoomDetailInfo.aspx?OP_FLAG=3&RowID=' + id + '&HouseID=<%= HouseID %>'; }
function deleteInfo(id) { if (confirm('确定删除该户型？')) document.getElementById('work').src = 'SaveRoomDetail.aspx?Type=4&RowID=' + id; }
function ExecuteOK(type) { location.reload(); }
function ExecuteError(msg) { alert(msg); }
</script>
</head>
<body>
<input type="button" value="新增户型" onclick="addInfo()" /> <input type="button" value="返回" onclick="location = 'HouseResult.aspx?HouseID=<%= HouseID %>'" />
<table><tr><th>序号</th><th>户型</th><th>收费面积</th><th>建筑面积</th><th>使用面积</th><th>格局</th><th>朝向</th><th></th></tr>
<asp:PlaceHolder id="dataHolder" runat="server" />
</table>
<iframe id="work" name="work" style="display:none"></iframe>
</body>
</html>
