<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.FireApp" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>离职申请</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<input type="button" id="btnSave" runat="server" value="btnSave" />
<asp:Button id="btnBack" runat="server" Text="btnBack" CausesValidation="false" OnClick="btnBack_Click" />
<asp:DropDownList id="fireType" runat="server" />
<asp:Label id="Label4" runat="server" Text="Label4" />
<asp:DropDownList id="DimissionReasonID" runat="server" />
<asp:TextBox id="DimissionReason" runat="server" />
<asp:DropDownList id="issuranceInfo" runat="server" />
<asp:TextBox id="workEndDate" runat="server" />
<asp:TextBox id="salaryEndDate" runat="server" />
<span id="chksalaryEndDateType" runat="server"></span>
<asp:TextBox id="remark" runat="server" />
</form>
<script type="text/javascript">
function v(id){var e=document.getElementById(id);return e?(e.type=='checkbox'?(e.checked?'1':'0'):e.value):'';}
function t(id){var e=document.getElementById(id);return e&&e.selectedIndex>=0?e.options[e.selectedIndex].text:'';}
function save(){
 var s='UserID∝'+((location.search.match(/userid=(\d+)/i)||[])[1]||'')+'§ID∝'+((location.search.match(/[?&]id=(\d+)/i)||[])[1]||'0')
 +'§FireType∝'+v('fireType')+'§FireTypeName∝'+t('fireType')+'§DimissionReasonID∝'+v('DimissionReasonID')+'§DimissionReason∝'+v('DimissionReason')
 +'§WorkEndDate∝'+v('workEndDate')+'§SalaryEndDate∝'+v('salaryEndDate')+'§Remark∝'+v('remark')+'§IssuranceInfo∝'+v('issuranceInfo')+'§IssuranceInfoName∝'+t('issuranceInfo')
 +'§InsuranceEndDate∝'+v('InsuranceEndDate')+'§IsSalary∝'+v('IsSalary')+'§SalaryMoney∝'+v('SalaryMoney')+'§IsBlackList∝'+v('IsBlackList')+'§cancleCN∝'+v('cancleCN')+'§';
 var r=WebRoot.OfficeManagement.HumanResource.HumanInfo.FireApp.Save(s); var o=eval(unescape(r.value)); alert(o.Summary||o.Message||''); if(o.Code==100) location='UserInfo.aspx?userid='+((location.search.match(/userid=(\d+)/i)||[])[1]||'');
}
var b=document.getElementById('btnSave'); if(b){b.type='button';b.onclick=function(){save();return false;};}
</script>
</body>
</html>
