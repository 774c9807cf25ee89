<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.FireAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>离职办理</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<script type="text/javascript" src="../MonthClosing/CloseMonth.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<div>收回工号 <asp:CheckBox id="cancleCN" runat="server" /></div>
<div><span id="chksalaryEndDateType" runat="server"></span></div>
<div>离职原因明细 <asp:TextBox id="DimissionReason" runat="server" /></div>
<div>离职原因 <asp:DropDownList id="DimissionReasonID" runat="server" /></div>
<div><asp:Label id="fireTypeLab" runat="server" Text="离职类型" /></div>
<div><asp:DropDownList id="fireType" runat="server" /></div>
<div><input type="button" id="btnSave" runat="server" value="保存" /></div>
<div><input type="button" id="btnBack" runat="server" value="返回" onserverclick="btnBack_Click" /></div>
<div>退保日期 <input type="text" id="InsuranceEndDate" runat="server" /></div>
<div>参保/退保 <asp:DropDownList id="issuranceInfo" runat="server" /></div>
<div><asp:Label id="Label1" runat="server" Text="" /></div>
<div><asp:Label id="Label2" runat="server" Text="" /></div>
<div><asp:Label id="Label3" runat="server" Text="" /></div>
<div><asp:Label id="Label4" runat="server" Text="" /></div>
<div><asp:Label id="Label5" runat="server" Text="" /></div>
<div><asp:Label id="remarkLab" runat="server" Text="备注" /></div>
<div><asp:TextBox id="remark" runat="server" /></div>
<div>结算工资金额 <input type="text" id="SalaryMoney" runat="server" /></div>
<div>最后工作日 <asp:TextBox id="salaryEndDate" runat="server" /></div>
<div><asp:Label id="signDateLab" runat="server" Text="签订日期" /></div>
<div>列入黑名单 <asp:CheckBox id="IsBlackList" runat="server" /></div>
<div>结算工资 <asp:CheckBox id="IsSalary" runat="server" /></div>
<div>离职日期 <asp:TextBox id="workEndDate" runat="server" /></div>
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
 var r=WebRoot.OfficeManagement.HumanResource.HumanInfo.FireAdd.Save(s); var o=eval(unescape(r.value)); alert(o.Summary||o.Message||''); if(o.Code==100) location='UserInfo.aspx?userid='+((location.search.match(/userid=(\d+)/i)||[])[1]||'');
}
var b=document.getElementById('btnSave'); if(b){b.type='button';b.onclick=function(){save();return false;};}
</script>
<script type="text/javascript">
var ub=unescape(WebRoot.OfficeManagement.HumanResource.HumanInfo.FireAdd.UsingBlackList().value).split('§');
if(ub[0]=='100'&&ub[1]=='0'){var c=document.getElementById('IsBlackList'); if(c) c.parentNode.style.display='none';} else if(ub[0]!='100') alert(ub[1]);
</script>
</body>
</html>
