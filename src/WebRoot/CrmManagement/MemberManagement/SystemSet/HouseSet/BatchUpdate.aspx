<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.BatchUpdate" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>批量修改房间</title>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="Form1" runat="server">
<p>修改 <img src="<%= ImgPath %>" alt="" /> <span id="ObjectLabel" runat="server"></span> 下各房间勾选的项：</p>
<p><label><input type="checkbox" id="isBelongFloor" />所属楼层</label> <input type="text" id="sBelongFloor" runat="server" /></p>
<p><label><input type="checkbox" id="isResKind" />类别</label> <select id="ResKind"><option value="5">房间</option><option value="6">别墅</option>
<option value="7">排屋</option><option value="8">储藏室</option><option value="9">车位</option><option value="13">自行车位</option></select></p>
<p><label><input type="checkbox" id="isRoomDetailID" />户型模板</label> <select id="sRoomDetailID" runat="server"></select></p>
<p><label><input type="checkbox" id="isHouseType" />房型</label> <select id="sHouseType" runat="server"></select></p>
<p><label><input type="checkbox" id="isChargeArea" />收费面积</label> <input type="text" id="sChargeArea" runat="server" /></p>
<p><label><input type="checkbox" id="isHelpInput" />助记码</label> <input type="text" id="sHelpInput" runat="server" /></p>
<p><label><input type="checkbox" id="isResComment" />说明</label> <textarea id="sResComment" runat="server"></textarea></p>
<p><label><input type="checkbox" id="isHouseKind" />房间性质</label> <select id="sHouseKind" runat="server"></select></p>
<input type="button" id="btnSave" value="保存" onclick="save()" />
<input type="button" value="返回" onclick="back()" />
</form>
<script type="text/javascript">
document.getElementById('sRoomDetailID').onchange = function () {
    var o = this.options[this.selectedIndex];
    if (o && o.getAttribute('ChargeArea')) document.getElementById('sChargeArea').value = o.getAttribute('ChargeArea');
};
function c(id) { return document.getElementById(id).checked ? '1' : '0'; }
function v(id) { return document.getElementById(id).value; }
function back() { location = '../../../../CRM/HouseSet/HouseResult.aspx?HouseID=<%= HouseID %>'; }
function save() {
    var res = WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.BatchUpdate.batchupdate('<%= HouseID %>', c('isBelongFloor'), v('sBelongFloor'),
        c('isResKind'), v('ResKind'), c('isRoomDetailID'), v('sRoomDetailID'), c('isHouseType'), v('sHouseType'), c('isChargeArea'), v('sChargeArea'),
        c('isHelpInput'), v('sHelpInput'), c('isResComment'), v('sResComment'), c('isHouseKind'), v('sHouseKind'));
    if (res.value == 'true') { alert('修改完成'); back(); } else alert('修改失败');
}
</script>
</body>
</html>
