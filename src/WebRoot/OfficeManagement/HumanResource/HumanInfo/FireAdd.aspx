<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.FireAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>离职办理</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<asp:CheckBox id="cancleCN" runat="server" />
<span id="chksalaryEndDateType" runat="server"></span>
<asp:TextBox id="DimissionReason" runat="server" />
<asp:DropDownList id="DimissionReasonID" runat="server" />
<asp:Label id="fireTypeLab" runat="server" Text="fireTypeLab" />
<asp:DropDownList id="fireType" runat="server" />
<input type="button" id="btnSave" runat="server" value="btnSave" />
<input type="button" id="btnBack" runat="server" value="btnBack" />
<input type="text" id="InsuranceEndDate" runat="server" />
<asp:DropDownList id="issuranceInfo" runat="server" />
<asp:Label id="Label1" runat="server" Text="Label1" />
<asp:Label id="Label2" runat="server" Text="Label2" />
<asp:Label id="Label3" runat="server" Text="Label3" />
<asp:Label id="Label4" runat="server" Text="Label4" />
<asp:Label id="Label5" runat="server" Text="Label5" />
<asp:Label id="remarkLab" runat="server" Text="remarkLab" />
<asp:TextBox id="remark" runat="server" />
<input type="text" id="SalaryMoney" runat="server" />
<asp:TextBox id="salaryEndDate" runat="server" />
<asp:Label id="signDateLab" runat="server" Text="signDateLab" />
<asp:CheckBox id="IsBlackList" runat="server" />
<asp:CheckBox id="IsSalary" runat="server" />
<asp:TextBox id="workEndDate" runat="server" />
</form>
<script type="text/javascript">
function v(id){var e=document.getElementById(id);return e?(e.type=='checkbox'?(e.checked?'1':'0'):e.value):'';}
function t(id){var e=document.getElementById(id);return e&&e.selectedIndex>=0?e.options[e.selectedIndex].text:'';}
function save(){
 var s='UserID∝'+((location.search.match(/userid=(\d+)/i)||[])[1]||'')+'§ID∝'+((location.search.match(/[?&]id=(\d+)/i)||[])[1]||'0')
 +'§FireType∝'+v('fireType')+'§FireTypeName∝'+t('fireType')+'§DimissionReasonID∝'+v('DimissionReasonID')+'§DimissionReason∝'+v('DimissionReason')
 +'§WorkEndDate∝'+v('workEndDate')+'§SalaryEndDate∝'+v('salaryEndDate')+'§Remark∝'+v('remark')+'§IssuranceInfo∝'+v('issuranceInfo')+'§IssuranceInfoName∝'+t('issuranceInfo')
 +'§InsuranceEndDate∝'+v('InsuranceEndDate')+'§IsSalary∝'+v('IsSalary')+'§SalaryMoney∝'+v('SalaryMoney')+'§IsBlackList∝'+v('IsBlackList')+'§cancleCN∝'+v('cancleCN')+'§';
 var r=WebRoot.OfficeManagement.HumanResource.HumanInfo.FireAdd.Save(s); var o=eval(unescape(r.value)); alert(o.Summary||o.Message||''); if(o.Code==100) location='UserInfo.aspx?userid='+((location.search.match(/userid=(\d+)/i)||[])[1]||'');
}
var b=document.getElementById('btnSave'); if(b){b.type='button';b.onclick=function(){save();return false;};}
</script>
</body>
</html>
