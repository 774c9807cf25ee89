<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserPerInfoEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>个人信息</title>
<style>body{font-size:12px} table.f td{padding:2px 5px} table.f td.l{text-align:right;white-space:nowrap} .req{color:red}</style>
<script>
// 省市县联动：选上一级后取其下级
function area(s, next) {
    var t = document.getElementById(next), r = eval(unescape(WebRoot.OfficeManagement.HumanResource.HumanInfo.UserPerInfoEdit.GetArea(s.value).value)).Item;
    t.options.length = 0;
    for (var i = 0; i < r.length; i++) t.options.add(new Option(r[i].AreaName, r[i].AreaCode));
    t.options.add(new Option('---请选择---', '0'));
    t.value = '0';
    t.disabled = s.value == '0';
    if (next == 'City') { var c = document.getElementById('County'); c.options.length = 0; c.disabled = true; }
}
</script>
</head>
<body>
<form id="myForm" runat="server">
<span id="PageT" runat="server">新增员工：个人信息 <input type="button" id="btnBack" runat="server" value="上一步" onclick="history.back()" /> <input type="button" id="btnNext" runat="server" value="下一步" causesvalidation="false" onclick="parent.SaveUserInfo(null)" /></span>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<div>姓名：<asp:Label id="userName" runat="server" /></div>
<table class="f">
<tr><td class="l">民族</td><td><asp:DropDownList id="nation" runat="server" /><span id="chknation" runat="server" class="req">*</span><asp:CompareValidator id="Comparenation" runat="server" ControlToValidate="nation" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td><td class="l"><asp:Label id="marriedLab" runat="server" Text="婚姻状况" /></td><td><asp:DropDownList id="married" runat="server" /><span id="chkmarried" runat="server" class="req">*</span><asp:CompareValidator id="Comparemarried" runat="server" ControlToValidate="married" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td></tr>
<tr><td class="l"><asp:Label id="polityLab" runat="server" Text="政治面貌" /></td><td><asp:DropDownList id="polity" runat="server" /><span id="chkpolity" runat="server" class="req">*</span><asp:CompareValidator id="Comparepolity" runat="server" ControlToValidate="polity" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td><td class="l"><asp:Label id="Label1" runat="server" Text="教育类型" /></td><td><asp:DropDownList id="educationType" runat="server" /></td></tr>
<tr><td class="l"><asp:Label id="eduLevelLab" runat="server" Text="最高学历" /></td><td><asp:DropDownList id="eduLevel" runat="server" /><span id="chkeduLevel" runat="server" class="req">*</span><asp:CompareValidator id="reqeduLevel" runat="server" ControlToValidate="eduLevel" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td><td class="l"><asp:Label id="Label3" runat="server" Text="学位" /></td><td><asp:DropDownList id="degree" runat="server" /></td></tr>
<tr><td class="l">籍贯</td><td><asp:TextBox id="homePlace" runat="server" /><span id="chkhomePlace" runat="server" class="req">*</span><asp:RequiredFieldValidator id="RequiredhomePlace" runat="server" ControlToValidate="homePlace" Enabled="false" /></td><td class="l">专业</td><td><asp:TextBox id="speciality" runat="server" /><span id="chkspeciality" runat="server" class="req">*</span></td></tr>
<tr><td class="l">毕业学校</td><td><asp:TextBox id="school" runat="server" /><span id="chkschool" runat="server" class="req">*</span></td><td class="l">培训学校</td><td><asp:TextBox id="traineeSchool" runat="server" /></td></tr>
<tr><td class="l">是否团员</td><td><asp:DropDownList id="IsClub" runat="server" /></td><td class="l">入团日期</td><td><asp:TextBox id="JoinClubDate" runat="server" /></td></tr>
<tr><td class="l">入党日期</td><td><asp:TextBox id="joinPartyDate" runat="server" /></td><td class="l">入党地点</td><td><asp:TextBox id="joinPartyAddress" runat="server" /></td></tr>
<tr><td class="l">参加工作日期</td><td><asp:TextBox id="joinWorkDate" runat="server" /><span id="chkjoinWorkDate" runat="server" class="req">*</span></td><td class="l">计划生育</td><td><asp:DropDownList id="FertilityPlanning" runat="server" /></td></tr>
<tr><td class="l">退伍军人</td><td><asp:DropDownList id="isVeteran" runat="server" /></td><td class="l">党派人士</td><td><asp:DropDownList id="isPolity" runat="server" /></td></tr>
<tr><td class="l">犯罪记录</td><td><asp:DropDownList id="isCrime" runat="server" /></td><td class="l">血型</td><td><asp:DropDownList id="blood" runat="server" /></td></tr>
<tr><td class="l">身高</td><td><asp:TextBox id="height" runat="server" /></td><td class="l">体重</td><td><asp:TextBox id="weight" runat="server" /></td></tr>
<tr><td class="l">健康状况</td><td><asp:TextBox id="health" runat="server" /></td><td class="l">病史</td><td><asp:TextBox id="DisHistory" runat="server" /></td></tr>
<tr><td class="l">特长</td><td><asp:TextBox id="strongSuit" runat="server" /></td><td class="l">手机</td><td><asp:TextBox id="mobilePhone" runat="server" /><span id="chkmobilePhone" runat="server" class="req">*</span></td></tr>
<tr><td class="l">手机短号</td><td><asp:TextBox id="mobileCutty" runat="server" /><span id="chkmobileCutty" runat="server" class="req">*</span><asp:RegularExpressionValidator id="checkmobileCutty" runat="server" ErrorMessage="手机短号只能是数字" ControlToValidate="mobileCutty" ValidationExpression="\d*" /></td><td class="l">公司电话</td><td><asp:TextBox id="companyPhone" runat="server" /></td></tr>
<tr><td class="l">公司短号</td><td><asp:TextBox id="CompanyCutty" runat="server" /></td><td class="l">办公电话</td><td><asp:TextBox id="OfficePhone" runat="server" /><span id="chkOfficePhone" runat="server" class="req">*</span></td></tr>
<tr><td class="l">家庭电话</td><td><asp:TextBox id="HomePhone" runat="server" /><span id="chkHomePhone" runat="server" class="req">*</span></td><td class="l">其他电话</td><td><asp:TextBox id="OtherPhone" runat="server" /></td></tr>
<tr><td class="l">紧急联系人</td><td><asp:TextBox id="urgencyContractPer" runat="server" /><span id="chkurgencyContractPer" runat="server" class="req">*</span></td><td class="l">紧急联系电话</td><td><asp:TextBox id="urgencyContractPhone" runat="server" /><span id="chkurgencyContractPhone" runat="server" class="req">*</span></td></tr>
<tr><td class="l">电子邮件</td><td><asp:TextBox id="email" runat="server" /><asp:RegularExpressionValidator id="checkEmail" runat="server" ErrorMessage="电子邮件格式不正确" ControlToValidate="email" ValidationExpression="[^@\s]+@[^@\s]+" /></td><td class="l">现住址</td><td><asp:TextBox id="nowPlaceAddress" runat="server" /><span id="chknowPlaceAddress" runat="server" class="req">*</span></td></tr>
<tr><td class="l">现住址邮编</td><td><asp:TextBox id="nowPlaceAddressCode" runat="server" /><asp:RegularExpressionValidator id="checkNowPlaceAddressCode" runat="server" ErrorMessage="现住址邮编应为6位数字" ControlToValidate="nowPlaceAddressCode" ValidationExpression="\d{6}" /><span id="chknowPlaceAddressCode" runat="server" class="req">*</span></td><td class="l">户籍所在地</td><td><select id="State" runat="server" onchange="area(this,'City')"></select><select id="City" runat="server" onchange="area(this,'County')"></select><select id="County" runat="server"></select></td></tr>
<tr><td class="l">户籍地址</td><td><asp:TextBox id="homeAddress" runat="server" /><span id="chkhomeAddress" runat="server" class="req">*</span></td><td class="l">户籍邮编</td><td><asp:TextBox id="homeAddressCode" runat="server" /><asp:RegularExpressionValidator id="checkHomeAddressCode" runat="server" ErrorMessage="户籍邮编应为6位数字" ControlToValidate="homeAddressCode" ValidationExpression="\d{6}" /><span id="chkhomeAddressCode" runat="server" class="req">*</span></td></tr>
<tr><td class="l">派出所电话</td><td><asp:TextBox id="policePhone" runat="server" /></td><td class="l"><asp:Label id="privadeCashLab" runat="server" Text="社保号" /></td><td><asp:TextBox id="privadeCash" runat="server" /></td></tr>
<tr><td class="l">社保基数</td><td><asp:TextBox id="SocialBase" runat="server" /></td><td class="l"><asp:Label id="helpLiveNoLab" runat="server" Text="暂住证号" /></td><td><asp:TextBox id="helpLiveNo" runat="server" /></td></tr>
<tr><td class="l">临时住宅证号</td><td><asp:TextBox id="tempLiveNo" runat="server" /></td><td class="l">档案存放地</td><td><asp:TextBox id="Archives" runat="server" /></td></tr>
</table>
</form>
</body>
</html>
