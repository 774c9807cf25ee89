<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserInfo" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>员工档案</title>
<style>
body{font-size:12px} #tabs div{display:inline-block;padding:3px 10px;border:1px solid #99a;cursor:pointer;margin-right:2px}
#tabs div.on{background:#dde6f0;font-weight:bold} #tabFrame{width:100%;height:560px;border:1px solid #99a}
#bank{display:none;border:1px solid #99a;padding:6px;margin:4px 0} #bankList td{border:1px solid #ccd;padding:2px}
</style>
<script src="HumanInfo.js"></script>
<script>
var userId = '<%= HttpUtility.JavaScriptStringEncode(userId) %>';
var view = <%= Request["View"] != null ? "true" : "false" %>;
// 页签序号 -> 页面与保存类型(_do.aspx?type=)
var Tabs = { 1: ['UserBasicInfoEdit.aspx?UserID=', 1], 2: ['UserPerInfoEdit.aspx?userid=', 2], 3: ['UserSalaryInfoEdit.aspx?userid=', 13],
    4: ['UserEducationEdit.aspx?userid=', 3], 5: ['UserWorkExperienceEdit.aspx?userid=', 4], 6: ['UserTrainningEdit.aspx?userid=', 5],
    7: ['UserCertificateEdit.aspx?userid=', 6], 8: ['UserFamilyInfoEdit.aspx?userid=', 7] };
// 基本信息、个人信息、薪资信息页上写回员工表的字段
var Fields = {
    1: BasicFields,
    2: 'nation,married,polity,educationType,eduLevel,degree,homePlace,speciality,school,traineeSchool,IsClub,JoinClubDate,joinPartyDate,joinPartyAddress,joinWorkDate,FertilityPlanning,isVeteran,isPolity,isCrime,blood,height,weight,health,DisHistory,strongSuit,mobilePhone,mobileCutty,companyPhone,CompanyCutty,OfficePhone,HomePhone,OtherPhone,urgencyContractPer,urgencyContractPhone,email,nowPlaceAddress,nowPlaceAddressCode,State,City,County,homeAddress,homeAddressCode,policePhone,privadeCash,SocialBase,helpLiveNo,tempLiveNo,Archives',
    13: 'IsSalary,SalaryDepartmentID,AreaType' };
var curTab = 1;

function changeUrl(div) {
    var all = document.getElementById('tabs').getElementsByTagName('div');
    for (var i = 0; i < all.length; i++) if (all[i].getAttribute('I')) all[i].className = all[i] == div ? 'on' : 'out';
    curTab = parseInt(div.getAttribute('I'));
    document.getElementById('tabFrame').src = Tabs[curTab][0] + userId + (view ? '&View=1' : '');
}
function doLoad() { document.getElementById('tabFrame').contentWindow.location.reload(); }

// 保存当前页签：基本/个人/薪资页为 "字段='值',..." 与 "字段=值|..."，行记录页为 "typeN_行_字段=值|..."
function SaveUserInfo(uid) {
    var w = document.getElementById('tabFrame').contentWindow, d = w.document, type = Tabs[curTab][1];
    if ((w.Page_ClientValidate && !w.Page_ClientValidate()) || (w.checkDates && !w.checkDates())) return;
    var s = ['', ''];
    if (Fields[type]) s = userFields(d, Fields[type].split(','));
    else {
        var els = d.querySelectorAll('input[id^="type"],select[id^="type"]'), combine = [];
        for (var i = 0; i < els.length; i++)
            if (/^type\d+_\d+_\w+$/.test(els[i].id)) combine.push(els[i].id + '=' + els[i].value.replace(/[|]/g, ''));
        s[0] = combine.join('|');
    }
    postUserInfo(type, uid || userId, s[0], s[1]);
}

function go(page) { window.location = page + '?userid=' + userId; }

// 工资卡变更
function bankShow() { var b = document.getElementById('bank'); b.style.display = b.style.display == 'block' ? 'none' : 'block'; bankList(); }
function bankSave() {
    var type = document.getElementById('NewBankType').value, code = document.getElementById('NewBankCode').value;
    var msg = unescape(WebRoot.OfficeManagement.HumanResource.HumanInfo.UserInfo.CheckBankCode(type, code, userId).value);
    if (msg) { alert(msg); return; }
    var r = eval(unescape(WebRoot.OfficeManagement.HumanResource.HumanInfo.UserBasicInfoEdit.BankSave(
        'UserID∝' + userId + '§NewBankType∝' + type + '§NewBankCode∝' + code.replace(/[§∝]/g, '') + '§ChangeDate∝' + document.getElementById('ChangeDate').value).value));
    alert(r.Code > 0 ? '保存成功!' : r.Message);
    bankList(); if (curTab == 1) doLoad();
}
var BankChange = { Back: function (id) { WebRoot.OfficeManagement.HumanResource.HumanInfo.UserBasicInfoEdit.BankBack(id); bankList(); if (curTab == 1) doLoad(); } };
function bankList() {
    var x = unescape(WebRoot.OfficeManagement.HumanResource.HumanInfo.UserBasicInfoEdit.BankChangeDetail(50, 1, ' And A.UserID=' + userId).value);
    var items = new DOMParser().parseFromString(x.replace(/&nbsp;/g, ' '), 'text/xml').getElementsByTagName('Item'), h = '';
    for (var i = 0; i < items.length; i++) {
        h += '<tr>';
        for (var c = items[i].firstChild; c; c = c.nextSibling) if (c.nodeType == 1) h += '<td>' + c.textContent + '</td>';
        h += '</tr>';
    }
    document.getElementById('bankList').innerHTML = h;
}
window.onload = function () { var on = document.querySelector('#tabs div.on'); if (on) changeUrl(on); };
</script>
</head>
<body>
<form id="myForm" runat="server">
<div>员工：<b><%= HttpUtility.HtmlEncode(UserName) %></b>
<input type="button" id="cmdSave" runat="server" value="保存" />
<asp:Button id="btnUserInfo" runat="server" Text="员工信息" OnClick="btnUserInfo_Click" />
<asp:Button id="btnContract" runat="server" Text="合同" OnClick="btnContract_Click" />
<asp:Button id="btnAssiInfo" runat="server" Text="保险" OnClick="btnAssiInfo_Click" />
<input type="button" id="transpose" runat="server" value="转正" onclick="go('ShowTransport.aspx')" />
<input type="button" id="btnDepChange" runat="server" value="人员变动" onclick="go('DeptChangeList.aspx')" />
<input type="button" id="btnFireApp" runat="server" value="离职申请" onclick="go('FireApp.aspx')" />
<input type="button" id="btnFire" runat="server" value="离职" onclick="go('FireAdd.aspx')" />
<input type="button" id="reback" runat="server" value="复职" onclick="go('ShowUserReback.aspx')" />
<asp:Button id="btnOther" runat="server" Text="手续登记" OnClick="btnOther_Click" />
<asp:Button id="btnPublish" runat="server" Text="奖惩" OnClick="btnPublish_Click" />
<asp:Button id="btnTrain" runat="server" Text="培训" OnClick="btnTrain_Click" />
<asp:Button id="btnAssess" runat="server" Text="考核" OnClick="btnAssess_Click" />
<input type="button" id="btnLesson" runat="server" value="课程" onclick="go('StudyLesson.aspx')" />
<input type="button" id="btnClass" runat="server" value="班级" onclick="go('StudyClass.aspx')" />
<input type="button" id="btnExam" runat="server" value="考试" />
<% if (Request["View"] == null) { %><input type="button" value="工资卡变更" onclick="bankShow()" /><% } %>
</div>
<div id="bank">新卡：<asp:DropDownList id="NewBankType" runat="server" /> 卡号 <input type="text" id="NewBankCode" runat="server" />
变更日期 <asp:TextBox id="ChangeDate" runat="server" /> <input type="button" value="保存变更" onclick="bankSave()" />
<table id="bankList"></table></div>
<div id="tabs"><%= Tab %></div>
</form>
<iframe id="tabFrame" name="tabFrame"></iframe>
<form id="doForm" method="post" target="doFrame" style="display:none"><input type="hidden" name="combineStr" /><input type="hidden" name="otherInfo" /></form>
<iframe name="doFrame" style="display:none"></iframe>
</body>
</html>
