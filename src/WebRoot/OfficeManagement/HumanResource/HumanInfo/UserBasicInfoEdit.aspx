<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserBasicInfoEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>基本信息</title>
<style>body{font-size:12px} table.f td{padding:2px 5px} table.f td.l{text-align:right;white-space:nowrap} .req{color:red} .hid{display:none}</style>
<script src="../../../script/File.js"></script>
<script src="../../../script/DepartmentLookup.js"></script>
<script src="HumanInfo.js"></script>
<script src="../MonthClosing/CloseMonth.js"></script>
<script>
var HI = function () { return WebRoot.OfficeManagement.HumanResource.HumanInfo; };
function el(id) { return document.getElementById(id); }
function answer(r) { var s = unescape(r.value || ''), p = s.indexOf('§'); return { code: s.substring(0, p), msg: s.substring(p + 1) }; }
// 工号：手工改动时查重，也可按编码规则生成
function checkWorkNo() {
    var a = answer(HI().UserBasicInfoEdit.CheckWorkNo(el('certificateName').value, userId));
    if (a.code == '100') { alert(a.msg); el('certificateName').value = el('hidWorkNo').value; }
}
function getWorkNo() { var a = answer(HI().UserBasicInfoEdit.GetWorkNo()); if (a.code == '100') el('certificateName').value = a.msg; else alert(a.msg); }
// 档案编号：部门缩写加流水号；手工改动时查重
function getRecordCode() {
    var a = answer(HI().UserBasicInfoEdit.GetRecordCode(el('departmentId').value));
    if (a.code == '100') el('RecordCode').value = a.msg; else if (a.code == '-100') alert(a.msg);
}
function checkRecordCode() {
    var a = answer(HI().UserBasicInfoEdit.CheckRecordCode(el('RecordCode').value, userId));
    if (a.msg != '0') { alert('档案编号已经存在，请重新输入！'); }
}
// 身份证号：重复与黑名单
function postTitleChanged() {
    var v = el('postTitle').value;
    if (HI().UserBasicInfoEdit.CheckPostTitle(v, userId).value != '0') alert('已经存在相同身份证号的员工，请确认！');
    if (HI().UserBasicInfoEdit.CheckBlackList(v, userId).value != '0') alert('该身份证号在黑名单中！');
}
// 任职部门(主部门以外)
function otherDep() {
    var r = eval(unescape(HI().UserBasicInfoEdit.GetOtherDep(userId).value)).Data, h = '';
    for (var i = 0; i < r.length; i++)
        h += '<div>' + r[i].AncestorName + ' ' + r[i].BusinessName + ' <a href="javascript:void(0)" onclick="OpenWindow(\'OtherDepAdd.aspx?ID=' + r[i].ID + '&UserID=' + userId + '\')">修改</a> <a href="javascript:void(0)" onclick="delOtherDep(' + r[i].ID + ')">删除</a></div>';
    el('otherDepList').innerHTML = h;
}
function delOtherDep(id) { if (confirm('确定删除此任职部门？')) { HI().UserBasicInfoEdit.DelOtherDep(id); otherDep(); } }
window.onload = function () { DepartmentLookup('txtDepartmentName', 'departmentId'); otherDep(); };
// 保存前(员工档案的保存或本页的下一步)：入职、转正、定薪日期不能改在已关账的月份
function checkDates() { return CloseMonth(['workDate', 'beginWorkDate', 'fixSalaryDate']); }
// 不在员工档案中时(新增员工的第二步)本页自己保存：字段同员工档案的基本信息页签(_do.aspx?type=1)，存后进入员工档案
function SaveUserInfo() {
    if (!Page_ClientValidate() || !checkDates()) return;
    var s = userFields(document, BasicFields.split(','));
    postUserInfo(1, userId, s[0], s[1]);
}
function doLoad() { location = 'UserInfo.aspx?userid=' + userId; }
</script>
</head>
<body>
<form id="myForm" runat="server">
<span id="PageT" runat="server">新增员工：基本信息 <input type="button" id="btnNext" runat="server" value="下一步" causesvalidation="false" onclick="(parent.SaveUserInfo ? parent : window).SaveUserInfo(null)" /></span>
<asp:ValidationSummary id="ValidationSummary2" runat="server" />
<%= IsReJoin %>
<table class="f">
<tr><td class="l"><asp:Label id="WorkNo" runat="server" Text="员工编号" /></td>
<td><asp:TextBox id="certificateName" runat="server" onchange="checkWorkNo()" /> <a href="javascript:getWorkNo()">生成</a>
<asp:HiddenField id="hidWorkNo" runat="server" /><asp:HiddenField id="IsManual" runat="server" /><asp:HiddenField id="IsManualWorkNo" runat="server" /></td>
<td class="l">档案编号</td><td><input type="text" id="RecordCode" runat="server" onchange="checkRecordCode()" />
<a href="javascript:getRecordCode()"><asp:Label id="GetRecordCodeLbl" runat="server" Text="获取" /></a><asp:HiddenField id="HidCode" runat="server" /></td>
<td rowspan="6" id="TdShow" runat="server"></td></tr>
<tr><td class="l">姓名</td><td><asp:TextBox id="userName" runat="server" /><asp:RequiredFieldValidator id="checkUserName" runat="server" ControlToValidate="userName" ErrorMessage="请输入姓名" /></td>
<td class="l"><asp:Label id="postTitleLab" runat="server" Text="身份证号" /></td><td><asp:TextBox id="postTitle" runat="server" onchange="postTitleChanged()" /><asp:RequiredFieldValidator id="checkPostTitle" runat="server" ControlToValidate="postTitle" Enabled="false" /><asp:Label id="asdf" runat="server" /></td></tr>
<tr><td class="l"><asp:Label id="birthdayLab" runat="server" Text="出生日期" /></td><td><asp:TextBox id="birthday" runat="server" /><asp:Label id="Label1" runat="server" Text=" 年龄 " /><asp:Label id="lblAge" runat="server" /></td>
<td class="l"><asp:Label id="sexLab" runat="server" Text="性别" /></td><td><asp:DropDownList id="sex" runat="server" /></td></tr>
<tr><td class="l"><asp:Label id="departmentIdLab" runat="server" Text="部门" /></td>
<td><input type="text" id="txtDepartmentName" runat="server" /><input type="text" id="departmentId" runat="server" class="hid" /><img id="cDepartmentID" runat="server" src="../../../images/icon/s.gif" alt="" />
<img id="ImgOtherdepgrid" runat="server" src="../../../images/icon/add.gif" alt="任职部门" title="增加任职部门" onclick="OpenWindow('OtherDepAdd.aspx?UserID=' + userId)" /><div id="otherDepList"></div></td>
<td class="l"><asp:Label id="postLab" runat="server" Text="职务" /></td><td><asp:DropDownList id="post" runat="server" /><asp:CompareValidator id="checkPost" runat="server" ControlToValidate="post" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td></tr>
<tr><td class="l"><asp:Label id="postTypeLab" runat="server" Text="职务类别" /></td><td><asp:DropDownList id="postType" runat="server" /><span id="chkpostType" runat="server" class="req">*</span><asp:CompareValidator id="ComparepostType" runat="server" ControlToValidate="postType" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td>
<td class="l"><asp:Label id="Label2" runat="server" Text="见习上岗" /></td><td><asp:DropDownList id="probationPost" runat="server" /></td></tr>
<tr><td class="l"><asp:Label id="businessLab" runat="server" Text="行政职务" /></td><td><asp:DropDownList id="business" runat="server" /><asp:CompareValidator id="checkBusiness" runat="server" ControlToValidate="business" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td>
<td class="l"><asp:Label id="teachDutyClassLab" runat="server" Text="职称" /></td><td><asp:DropDownList id="teachDutyClass" runat="server" /></td></tr>
<tr><td class="l"><asp:Label id="workTypeLab" runat="server" Text="工种" /></td><td><asp:DropDownList id="workType" runat="server" /><span id="chkworkType" runat="server" class="req">*</span><asp:CompareValidator id="CompareworkType" runat="server" ControlToValidate="workType" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td>
<td class="l"><asp:Label id="userTypeLab" runat="server" Text="员工类别" /></td><td><asp:DropDownList id="userType" runat="server" /><span id="chkuserType" runat="server" class="req">*</span><asp:CompareValidator id="CompareuserType" runat="server" ControlToValidate="userType" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td></tr>
<tr><td class="l"><asp:Label id="isDifficultyLab" runat="server" Text="员工状态" /></td><td><asp:DropDownList id="isDifficulty" runat="server" /><asp:CompareValidator id="checkIsDifficulty" runat="server" ControlToValidate="isDifficulty" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td>
<td class="l"><asp:Label id="residenceTypeLab" runat="server" Text="居住地类型" /></td><td><asp:DropDownList id="residenceType" runat="server" /><span id="chkresidenceType" runat="server" class="req">*</span><asp:CompareValidator id="reqresidenceType" runat="server" ControlToValidate="residenceType" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td></tr>
<tr><td class="l">工资卡类型</td><td><asp:DropDownList id="bankType" runat="server" /><span id="chkbankType" runat="server" class="req">*</span><asp:CompareValidator id="ComparebankType" runat="server" ControlToValidate="bankType" ValueToCompare="0" Operator="NotEqual" Enabled="false" /><span id="BankLock" runat="server">(已锁定，请用工资卡变更)</span></td>
<td class="l">工资卡号</td><td><asp:TextBox id="bankCode" runat="server" /><span id="chkbankCode" runat="server" class="req">*</span><asp:CompareValidator id="reqbankCode" runat="server" ControlToValidate="bankCode" Operator="DataTypeCheck" Type="String" Enabled="false" /></td></tr>
<tr><td class="l"><asp:Label id="publicCatshLab" runat="server" Text="公积金帐号" /></td><td><asp:TextBox id="publicCatsh" runat="server" /></td>
<td class="l">发薪方式</td><td><asp:DropDownList id="salaryAccountSet" runat="server" /></td></tr>
<tr><td class="l">薪资等级</td><td><asp:DropDownList id="salaryLevel" runat="server" /><span id="chksalaryLevel" runat="server" class="req">*</span><asp:CompareValidator id="ComparesalaryLevel" runat="server" ControlToValidate="salaryLevel" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td>
<td class="l">定薪日期</td><td><asp:TextBox id="fixSalaryDate" runat="server" /><span id="chkfixSalaryDate" runat="server" class="req">*</span><asp:CompareValidator id="ComparefixSalaryDate" runat="server" ErrorMessage="定薪日期格式不正确" ControlToValidate="fixSalaryDate" Operator="DataTypeCheck" Type="Date" /></td></tr>
<tr><td class="l">入职日期</td><td><asp:TextBox id="workDate" runat="server" /><asp:RequiredFieldValidator id="checkWorkDate" runat="server" ControlToValidate="workDate" Enabled="false" /></td>
<td class="l">转正日期</td><td><asp:TextBox id="beginWorkDate" runat="server" /><span id="chkbeginWorkDate" runat="server" class="req">*</span><asp:CompareValidator id="ComparebeginWorkDate" runat="server" ErrorMessage="转正日期格式不正确" ControlToValidate="beginWorkDate" Operator="DataTypeCheck" Type="Date" /></td></tr>
<tr><td class="l">任职日期</td><td><input type="text" id="BusinessDate" runat="server" /></td>
<td class="l">离职日期</td><td><asp:TextBox id="Children" runat="server" /> 停薪日期 <input type="text" id="SalaryEndDate" runat="server" readonly="readonly" /></td></tr>
<tr><td class="l">备案日期</td><td><asp:TextBox id="BackupDate" runat="server" /></td>
<td class="l">派遣单位</td><td><asp:DropDownList id="workCompany" runat="server" /></td></tr>
<tr><td class="l">排序</td><td><asp:TextBox id="OrderID" runat="server" /><asp:CompareValidator id="Comparevalidator1" runat="server" ErrorMessage="排序只能是整数" ControlToValidate="OrderID" Operator="DataTypeCheck" Type="Integer" /></td>
<td class="l">编制</td><td><asp:TextBox id="fixedPers" runat="server" /></td></tr>
<tr><td class="l"><asp:Label id="fastnessPhoneLab" runat="server" Text="固定电话" /></td><td><asp:TextBox id="homePhone" runat="server" /><asp:TextBox id="Textbox1" runat="server" CssClass="hid" /></td>
<td class="l">合同</td><td><asp:CheckBoxList id="IsContract" runat="server" RepeatLayout="Flow"><asp:ListItem Value="1">已办理合同</asp:ListItem></asp:CheckBoxList></td></tr>
<tr><td class="l">保险</td><td colspan="3"><asp:CheckBoxList id="assuranceInfo" runat="server" RepeatDirection="Horizontal" /></td></tr>
<tr><td class="l">备注</td><td colspan="3"><asp:TextBox id="remark" runat="server" TextMode="MultiLine" Columns="60" /></td></tr>
</table>
<div class="hid"><select id="NewBankType" runat="server"></select><input type="text" id="NewBankCode" runat="server" /><input type="text" id="ChangeDate" runat="server" /></div>
</form>
<form id="doForm" method="post" target="doFrame" class="hid"><input type="hidden" name="combineStr" /><input type="hidden" name="otherInfo" /></form>
<iframe name="doFrame" class="hid"></iframe>
</body>
</html>
