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
<a id="LinkPrecinct" runat="server" disabled="disabled" href="#" onclick="return add(this,1,true)">新建小区</a><br />
<a id="LinkBlocking" runat="server" disabled="disabled" href="#" onclick="return add(this,2)">新建组团</a><br />
<a id="LinkBuilding" runat="server" disabled="disabled" href="#" onclick="return add(this,3)">新建大楼</a><br />
<a id="LinkFloor" runat="server" disabled="disabled" href="#" onclick="return add(this,4)">新建单元</a><br />
<a id="LinkRoom" runat="server" disabled="disabled" href="#" onclick="return add(this,5)">新建房间</a><br />
<a id="LinkVilla" runat="server" disabled="disabled" href="#" onclick="return add(this,6)">新建别墅</a><br />
<a id="LinkRowRoom" runat="server" disabled="disabled" href="#" onclick="return add(this,7)">新建排屋</a><br />
<a id="LinkBoxRoom" runat="server" disabled="disabled" href="#" onclick="return add(this,8)">新建储藏室</a><br />
<a id="LinkCarPosition" runat="server" disabled="disabled" href="#" onclick="return add(this,9)">新建车位</a><br />
<a id="LinkCarBarn" runat="server" disabled="disabled" href="#" onclick="return add(this,10)">新建停车场</a><br />
<a id="LinkCarArea" runat="server" disabled="disabled" href="#" onclick="return add(this,11)">新建车区</a><br />
<a id="LinkBikePosition" runat="server" disabled="disabled" href="#" onclick="return add(this,13)">新建自行车位</a><br />
<a id="LinkMoon" runat="server" disabled="disabled" href="#" onclick="return add(this,15)">新建卫星收视物业地址</a><br />
<a id="LinkSelf" runat="server" disabled="disabled" href="#" onclick="return go(this,'NewObject.aspx?HouseID='+houseID)">修改</a><br />
<a id="ViewSelf" runat="server" disabled="disabled" href="#" onclick="return go(this,'NewObject.aspx?IsOnlyView=1&HouseID='+houseID)">查看</a><br />
<% if (ResKind == "1") { %><a href="#" onclick="return go(this,sys+'HouseSetInfo.aspx?PrecinctID='+houseID)">小区档案</a><br /><% } %>
<a id="LinkCopy" runat="server" disabled="disabled" href="#" onclick="return go(this,'CopyObject.aspx?HouseID='+houseID)">复制</a><br />
<a id="LinkDel" runat="server" disabled="disabled" href="#" onclick="return del(this)">删除</a><br />
<a id="LinkBatchRoom" runat="server" disabled="disabled" href="#" onclick="return go(this,'BatchRoom.aspx?ParentID='+houseID)">批量生成房间</a><br />
<a id="LinkBatchCar" runat="server" disabled="disabled" href="#" onclick="return go(this,sys+'BatchCar.aspx?ParentID='+houseID)">批量生成车位</a><br />
<a id="LinkUpdateRoom" runat="server" disabled="disabled" href="#" onclick="return go(this,sys+'BatchUpdate.aspx?HouseID='+houseID)">批量修改房间</a><br />
<a id="LinkRoomDetail" runat="server" disabled="disabled" href="#" onclick="return go(this,'RoomDetailSet.aspx?HouseID='+houseID)">户型设置</a><br />
<a id="LinkSplitRoom" runat="server" disabled="disabled" href="#" onclick="return go(this,sys+'SplitRoom.aspx?HouseID='+houseID)">拆分房间</a><br />
<a id="LinkUniteRoom" runat="server" disabled="disabled" href="#" onclick="return go(this,sys+'UniteRoom.aspx?HouseID='+houseID)">合并房间</a><br />
<iframe id="work" name="work" style="display:none"></iframe>
</body>
</html>
