<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.FireApp" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>离职申请</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<script type="text/javascript" src="../MonthClosing/CloseMonth.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<div><input type="button" id="btnSave" runat="server" value="保存" /></div>
<div><asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" OnClick="btnBack_Click" /></div>
<div>离职类型 <asp:DropDownList id="fireType" runat="server" /></div>
<div><asp:Label id="Label4" runat="server" Text="" /></div>
<div>离职原因 <asp:DropDownList id="DimissionReasonID" runat="server" /></div>
<div>离职原因明细 <asp:TextBox id="DimissionReason" runat="server" /></div>
<div>参保/退保 <asp:DropDownList id="issuranceInfo" runat="server" /></div>
<div>离职日期 <asp:TextBox id="workEndDate" runat="server" /></div>
<div>最后工作日 <asp:TextBox id="salaryEndDate" runat="server" /></div>
<div><span id="chksalaryEndDateType" runat="server"></span></div>
<div>备注 <asp:TextBox id="remark" runat="server" /></div>
</form>
<script type="text/javascript">
function v(id){var e=document.getElementById(id);return e?(e.type=='checkbox'?(e.checked?'1':'0'):e.value):'';}
function t(id){var e=document.getElementById(id);return e&&e.selectedIndex>=0?e.options[e.selectedIndex].text:'';}
function save(){
 if(!CloseMonth(['workEndDate','salaryEndDate'], true)) return;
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
