<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CRM.HouseSet.HouseResult" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>房产操作</title>
<style>body { font:13px sans-serif; } a[disabled] { color:#aaa; pointer-events:none; }</style>
<script type="text/javascript">
var houseID = '<%= HouseID %>', ancestorID = '<%= AncestorID %>', sys = '../../CrmManagement/MemberManagement/SystemSet/HouseSet/';
function go(a, url) { if (!a.hasAttribute('disabled')) location = url; return false; }
function add(a, kind, top) {
    return go(a, 'NewObject.aspx?ResKind=' + kind + (top ? '&ParentID=0&AncestorID=' + encodeURIComponent('|0|')
        : '&ParentID=' + houseID + '&AncestorID=' + encodeURIComponent(ancestorID)));
}
function del(a) {
    if (!a.hasAttribute('disabled') && confirm('确定删除该节点？')) document.getElementById('work').src = 'DeleteObject.aspx?HouseID=' + houseID;
    return false;
}
function ExecuteSuccess(path) { if (parent.TreeFrame) parent.TreeFrame.location.reload(); location = 'HouseResult.aspx?HouseID=0'; }
function ExecuteError(msg) { alert(msg); }
</script>
</head>
<body>
<div <%= Action %>><img src="<%= ImgPath %>" alt="" /> <span id="ParentDisplayLabel" runat="server"></span></div>
<a id="LinkPrecinct" runat="server" href="#" onclick="return 新建小区">add(this,1,true)</a><br />
<a id="LinkBlocking" runat="server" href="#" onclick="return 新建组团">add(this,2)</a><br />
<a id="LinkBuilding" runat="server" href="#" onclick="return 新建大楼">add(this,3)</a><br />
<a id="LinkFloor" runat="server" href="#" onclick="return 新建单元">add(this,4)</a><br />
<a id="LinkRoom" runat="server" href="#" onclick="return 新建房间">add(this,5)</a><br />
<a id="LinkVilla" runat="server" href="#" onclick="return 新建别墅">add(this,6)</a><br />
<a id="LinkRowRoom" runat="server" href="#" onclick="return 新建排屋">add(this,7)</a><br />
<a id="LinkBoxRoom" runat="server" href="#" onclick="return 新建储藏室">add(this,8)</a><br />
<a id="LinkCarPosition" runat="server" href="#" onclick="return 新建车位">add(this,9)</a><br />
<a id="LinkCarBarn" runat="server" href="#" onclick="return 新建停车场">add(this,10)</a><br />
<a id="LinkCarArea" runat="server" href="#" onclick="return 新建车区">add(this,11)</a><br />
<a id="LinkBikePosition" runat="server" href="#" onclick="return 新建自行车位">add(this,13)</a><br />
<a id="LinkMoon" runat="server" href="#" onclick="return 新建卫星收视物业地址">add(this,15)</a><br />
<a id="LinkSelf" runat="server" href="#" onclick="return 修改">go(this,'NewObject.aspx?HouseID='+houseID)</a><br />
<a id="ViewSelf" runat="server" href="#" onclick="return 查看">go(this,'NewObject.aspx?IsOnlyView=1&HouseID='+houseID)</a><br />
<a id="LinkCopy" runat="server" href="#" onclick="return 复制">go(this,'CopyObject.aspx?HouseID='+houseID)</a><br />
<a id="LinkDel" runat="server" href="#" onclick="return 删除">del(this)</a><br />
<a id="LinkBatchRoom" runat="server" href="#" onclick="return 批量生成房间">go(this,'BatchRoom.aspx?ParentID='+houseID)</a><br />
<a id="LinkBatchCar" runat="server" href="#" onclick="return 批量生成车位">go(this,sys+'BatchCar.aspx?ParentID='+houseID)</a><br />
<a id="LinkUpdateRoom" runat="server" href="#" onclick="return 批量修改房间">go(this,sys+'BatchUpdate.aspx?HouseID='+houseID)</a><br />
<a id="LinkRoomDetail" runat="server" href="#" onclick="return 户型设置">go(this,'RoomDetailSet.aspx?HouseID='+houseID)</a><br />
<a id="LinkSplitRoom" runat="server" href="#" onclick="return 拆分房间">go(this,sys+'SplitRoom.aspx?HouseID='+houseID)</a><br />
<a id="LinkUniteRoom" runat="server" href="#" onclick="return 合并房间">go(this,sys+'UniteRoom.aspx?HouseID='+houseID)</a><br />
<iframe id="work" name="work" style="display:none"></iframe>
</body>
</html>
