<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CRM.HouseSet.NewObject" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>房产节点</title>
<style>body { font:13px sans-serif; } .f span { display:inline-block; margin:2px 12px 2px 0; } input[type=text] { width:120px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<p><img src="<%= ImgPath %>" alt="" /> <%= ResTip %> <%= SelfOrParentTip %>编号：<%= CombinedResID %> <span id="ObjectLabel" runat="server"></span></p>
<div class="f">
<span>编号 <input type="text" id="sResID" runat="server" /></span>
<span>名称 <input type="text" id="sResName" runat="server" /></span>
<span>排序号 <input type="text" id="iOrderID" runat="server" /></span>
<span>说明 <textarea id="sResComment" runat="server"></textarea></span>
<span>所属机构 <select id="sDepartMentID" runat="server"></select></span>
<span>称谓 <select id="sAppellation" runat="server"></select></span>
<span>省 <select id="sProvinceID" runat="server"></select></span>
<span>市 <select id="sCityID" runat="server"></select></span>
<span>上级 <input type="text" id="sParentName" runat="server" /></span>
<span><input type="hidden" id="hidParentId" runat="server" /></span>
</div>
<div id="roomContainer" class="f" style="display:none">
<span>所属楼层 <input type="text" id="sBelongFloor" runat="server" /></span>
<span>户型模板 <select id="sRoomDetailID" runat="server"></select></span>
<span>助记码 <input type="text" id="sHelpInput" runat="server" /></span>
<span>收费面积 <input type="text" id="sChargeArea" runat="server" /></span>
<span>第二收费面积 <input type="text" id="sChargeAreaSecond" runat="server" /></span>
<span>建筑面积 <input type="text" id="sFloorSpace" runat="server" /></span>
<span><label><input type="checkbox" id="IsSales" runat="server" />已售</label></span>
<span><label><input type="checkbox" id="IsEmpty" runat="server" />空置</label></span>
<span><label><input type="checkbox" id="IsFitment" runat="server" />装修中</label></span>
<span><label><input type="checkbox" id="IsMoveIn" runat="server" />入住</label></span>
<span><label><input type="checkbox" id="IsRent" runat="server" />出租</label></span>
<span><label><input type="checkbox" id="IsStop" runat="server" />停用</label></span>
<span>房型 <select id="sHouseType" runat="server"></select></span>
<span>房间性质 <select id="sHouseKind" runat="server"></select></span>
<span>交房开始日期 <input type="text" id="sDoupBeginDate" runat="server" /></span>
<span>交房截止日期 <input type="text" id="sDoupEndDate" runat="server" /></span>
<span><label><input type="checkbox" id="IsGet" runat="server" />已交房</label></span>
<span><label><input type="checkbox" id="IsFitmentOver" runat="server" />装修完</label></span>
</div>
<hr id="precinctLine" style="display:none" />
<div id="precinctList" class="f" style="display:none">
<span>Address <input type="text" id="P_Address" runat="server" /></span>
<span>ZipCode <input type="text" id="P_ZipCode" runat="server" /></span>
<span>LandArea <input type="text" id="P_LandArea" runat="server" /></span>
<span>BuildingArea <input type="text" id="P_BuildingArea" runat="server" /></span>
<span>ContractArea <input type="text" id="P_ContractArea" runat="server" /></span>
<span>GreenArea <input type="text" id="P_GreenArea" runat="server" /></span>
<span>GreenRate <input type="text" id="P_GreenRate" runat="server" /></span>
<span>SumPopulation <input type="text" id="P_SumPopulation" runat="server" /></span>
<span>SumLocal <input type="text" id="P_SumLocal" runat="server" /></span>
<span>SumOutlander <input type="text" id="P_SumOutlander" runat="server" /></span>
<span>RectorID <input type="text" id="P_RectorID" runat="server" /></span>
<span>Developer <input type="text" id="P_Developer" runat="server" /></span>
<span>Builder <input type="text" id="P_Builder" runat="server" /></span>
<span>CanRentArea <input type="text" id="P_CanRentArea" runat="server" /></span>
<span>OwnUseArea <input type="text" id="P_OwnUseArea" runat="server" /></span>
<span>OvergroundArea <input type="text" id="P_OvergroundArea" runat="server" /></span>
<span>UndergroundArea <input type="text" id="P_UndergroundArea" runat="server" /></span>
<span>PayChargeArea <input type="text" id="P_PayChargeArea" runat="server" /></span>
<span>HouseArea <input type="text" id="P_HouseArea" runat="server" /></span>
<span>Scope <input type="text" id="P_Scope" runat="server" /></span>
<span>UndergroundParkArea <input type="text" id="P_UndergroundParkArea" runat="server" /></span>
<span>ParkingAmount <input type="text" id="P_ParkingAmount" runat="server" /></span>
<span>UndergroundParkingAmount <input type="text" id="P_UndergroundParkingAmount" runat="server" /></span>
<span>OvergroundParkingAmount <input type="text" id="P_OvergroundParkingAmount" runat="server" /></span>
<span>TotalHouseHolder <input type="text" id="P_TotalHouseHolder" runat="server" /></span>
<span>FloorAreaRatio <input type="text" id="P_FloorAreaRatio" runat="server" /></span>
<span>RealtyManagementAddress <input type="text" id="P_RealtyManagementAddress" runat="server" /></span>
<span>RealtyManagementArea <input type="text" id="P_RealtyManagementArea" runat="server" /></span>
<span>ContractBeginDate <input type="text" id="P_ContractBeginDate" runat="server" /></span>
<span>ContractEndDate <input type="text" id="P_ContractEndDate" runat="server" /></span>
<span>OwnerCommitteeBeginDate <input type="text" id="P_OwnerCommitteeBeginDate" runat="server" /></span>
<span>OwnerCommitteeEndDate <input type="text" id="P_OwnerCommitteeEndDate" runat="server" /></span>
<span>Telephone <input type="text" id="P_Telephone" runat="server" /></span>
<span>PrecinctPropertyType <asp:DropDownList id="P_PrecinctPropertyType" runat="server" /></span>
<span>DeliveryDate <input type="text" id="P_DeliveryDate" runat="server" /></span>
<span>ResidentialCost <input type="text" id="P_ResidentialCost" runat="server" /></span>
<span>NonResidentialCost <input type="text" id="P_NonResidentialCost" runat="server" /></span>
<span>BuildingsNumber <input type="text" id="P_BuildingsNumber" runat="server" /></span>
<span>SetsNumber <input type="text" id="P_SetsNumber" runat="server" /></span>
<span>UndergroundParkingNonAmount <input type="text" id="P_UndergroundParkingNonAmount" runat="server" /></span>
<span>OvergroundParkingNonAmount <input type="text" id="P_OvergroundParkingNonAmount" runat="server" /></span>
<span>CostInfo <textarea id="P_CostInfo" runat="server"></textarea></span>
<span>RealtyOperateRoomAddress <input type="text" id="P_RealtyOperateRoomAddress" runat="server" /></span>
<span>RealtyOperateRoomArea <input type="text" id="P_RealtyOperateRoomArea" runat="server" /></span>
<span>CommunityUseRoomAddress <input type="text" id="P_CommunityUseRoomAddress" runat="server" /></span>
<span>CommunityUseRoomArea <input type="text" id="P_CommunityUseRoomArea" runat="server" /></span>
<span>ConferenceHallAddress <input type="text" id="P_ConferenceHallAddress" runat="server" /></span>
<span>ConferenceHallArea <input type="text" id="P_ConferenceHallArea" runat="server" /></span>
<span>DeveloperAddress <input type="text" id="P_DeveloperAddress" runat="server" /></span>
<span>DeveloperPostCode <input type="text" id="P_DeveloperPostCode" runat="server" /></span>
<span>DeveloperEmail <input type="text" id="P_DeveloperEmail" runat="server" /></span>
<span>DeveloperProjectManager <input type="text" id="P_DeveloperProjectManager" runat="server" /></span>
<span>DeveloperCustomerServiceDept <input type="text" id="P_DeveloperCustomerServiceDept" runat="server" /></span>
<span>DeveloperEngineeringDept <input type="text" id="P_DeveloperEngineeringDept" runat="server" /></span>
<span>DeveloperSalesDept <input type="text" id="P_DeveloperSalesDept" runat="server" /></span>
<span>DesignerEnterprise <input type="text" id="P_DesignerEnterprise" runat="server" /></span>
<span>DesignerContract <input type="text" id="P_DesignerContract" runat="server" /></span>
<span>SupervisorEnterprise <input type="text" id="P_SupervisorEnterprise" runat="server" /></span>
<span>SupervisorContract <input type="text" id="P_SupervisorContract" runat="server" /></span>
<span>ReceiveDate <input type="text" id="P_ReceiveDate" runat="server" /></span>
<span>PropertyServicesTel <input type="text" id="P_PropertyServicesTel" runat="server" /></span>
<span>PropertyServicesFax <input type="text" id="P_PropertyServicesFax" runat="server" /></span>
<span>PropertyServicesManagerTel <input type="text" id="P_PropertyServicesManagerTel" runat="server" /></span>
<span>CommunityBelong <input type="text" id="P_CommunityBelong" runat="server" /></span>
<span>SubDistrictBelong <input type="text" id="P_SubDistrictBelong" runat="server" /></span>
<span>WaterChargeMode <input type="text" id="P_WaterChargeMode" runat="server" /></span>
<span>powerChargeMode <input type="text" id="P_powerChargeMode" runat="server" /></span>
<span>Construction1Enterprise <input type="text" id="P_Construction1Enterprise" runat="server" /></span>
<span>Construction1Contract <input type="text" id="P_Construction1Contract" runat="server" /></span>
<span>Construction2Enterprise <input type="text" id="P_Construction2Enterprise" runat="server" /></span>
<span>Construction2Contract <input type="text" id="P_Construction2Contract" runat="server" /></span>
<span>Construction3Enterprise <input type="text" id="P_Construction3Enterprise" runat="server" /></span>
<span>Construction3Contract <input type="text" id="P_Construction3Contract" runat="server" /></span>
<span>upholsterer1Enterprise <input type="text" id="P_upholsterer1Enterprise" runat="server" /></span>
<span>upholsterer1Contract <input type="text" id="P_upholsterer1Contract" runat="server" /></span>
<span>upholsterer2Enterprise <input type="text" id="P_upholsterer2Enterprise" runat="server" /></span>
<span>upholsterer2Contract <input type="text" id="P_upholsterer2Contract" runat="server" /></span>
<span>upholsterer3Enterprise <input type="text" id="P_upholsterer3Enterprise" runat="server" /></span>
<span>upholsterer3Contract <input type="text" id="P_upholsterer3Contract" runat="server" /></span>
<span>UndergroudParkingLotAmount <input type="text" id="P_UndergroudParkingLotAmount" runat="server" /></span>
<span>GongyuChargesStandard <input type="text" id="P_GongyuChargesStandard" runat="server" /></span>
<span>BieshuChargesStandard <input type="text" id="P_BieshuChargesStandard" runat="server" /></span>
<span>PaifangChargesStandard <input type="text" id="P_PaifangChargesStandard" runat="server" /></span>
<span>CheweiChargesStandard <input type="text" id="P_CheweiChargesStandard" runat="server" /></span>
<span>ShangpuChargesStandard <input type="text" id="P_ShangpuChargesStandard" runat="server" /></span>
<span>XiezilouChargesStandard <input type="text" id="P_XiezilouChargesStandard" runat="server" /></span>
<span>TheoryCharges <input type="text" id="P_TheoryCharges" runat="server" /></span>
</div>
<div <%= PageTStyle %>>
<input type="button" id="btnSave" value="保存" onclick="save()" />
<input type="button" value="返回" onclick="location = 'HouseResult.aspx?HouseID=' + (houseID || parentID)" />
</div>
</form>
<iframe id="work" name="work" style="display:none"></iframe>
<script type="text/javascript">
var houseID = '<%= HouseID %>', parentID = '<%= ParentID %>', resKind = '<%= ResKind %>';
<asp:PlaceHolder id="jsHolder" runat="server" />
if ('<%= IsOnlyView %>' == '1') document.getElementById('btnSave').style.display = 'none';
// 选户型模板时带出其收费面积
document.getElementById('sRoomDetailID').onchange = function () {
    var o = this.options[this.selectedIndex];
    if (o && o.getAttribute('ChargeArea')) document.getElementById('sChargeArea').value = o.getAttribute('ChargeArea');
};
// 表单各项(视图状态除外)交 SaveObject.aspx 保存
function save() {
    if (!document.getElementById('sResName').value) { alert('请输入名称！'); return; }
    var f = document.createElement('form'), els = document.getElementById('Form1').elements;
    f.method = 'post'; f.target = 'work';
    f.action = 'SaveObject.aspx?HouseID=' + houseID + '&ParentID=' + parentID + '&ResKind=' + encodeURIComponent(resKind);
    for (var i = 0; i < els.length; i++) {
        var e = els[i];
        if (!e.name || e.name.indexOf('__') == 0 || e.type == 'button' || (e.type == 'checkbox' && !e.checked)) continue;
        var h = document.createElement('input'); h.type = 'hidden'; h.name = e.name; h.value = e.value; f.appendChild(h);
    }
    document.body.appendChild(f); f.submit();
}
function ExecuteSuccess(id) { alert('保存成功'); if (parent.TreeFrame) parent.TreeFrame.location.reload(); location = 'HouseResult.aspx?HouseID=' + id; }
function ExecuteError(msg) { alert(msg); }
</script>
</body>
</html>
