<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.BatchCar" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>批量生成车位</title>
<style>body { font:13px sans-serif; } input[type=text] { width:60px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<p>在 <img src="<%= ImgPath %>" alt="" /> <span id="ParentObjectLabel" runat="server"></span> 下批量生成</p>
<p id="areaRow">车区：起始号 <input type="text" id="CarAreaBegin" value="1" /> 个数 <input type="text" id="CarAreaCount" value="1" />
 名称前缀 <input type="text" id="CarAreaPrefix" /> 后缀 <input type="text" id="CarAreaPostfix" value="区" /></p>
<p>车位：起始号 <input type="text" id="CarPositionBegin" value="1" /> 个数 <input type="text" id="CarPositionCount" value="10" />
 名称前缀 <input type="text" id="CarPositionPrefix" /> 后缀 <input type="text" id="CarPositionPostfix" value="号车位" /></p>
<p>户型模板 <select id="sRoomDetailID" runat="server"><option value="">(无)</option></select> 类型 <select id="sHouseType" runat="server"></select></p>
<input type="button" id="btnSave" value="生成" onclick="save()" />
<input type="button" value="返回" onclick="back()" />
</form>
<script type="text/javascript">
var kind = '<%= ResKind %>';
if (kind != '10') document.getElementById('areaRow').style.display = 'none';
function v(id) { return document.getElementById(id).value; }
function back() { location = '../../../../CRM/HouseSet/HouseResult.aspx?HouseID=<%= ParentID %>'; }
function save() {
    var res = WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.BatchCar.Save('<%= ParentID %>', kind, '<%= ParentResIDs %>',
        v('CarAreaBegin'), v('CarAreaCount'), v('CarAreaPrefix'), v('CarAreaPostfix'), v('CarPositionBegin'), v('CarPositionCount'),
        v('CarPositionPrefix'), v('CarPositionPostfix'), v('sRoomDetailID'), v('sHouseType'));
    if (res.value == 'true') { alert('生成完成'); if (parent.TreeFrame) parent.TreeFrame.location.reload(); back(); }
    else alert('生成失败');
}
</script>
</body>
</html>
