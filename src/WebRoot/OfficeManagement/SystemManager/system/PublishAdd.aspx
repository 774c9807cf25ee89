<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.SystemManager.system.PublishAdd" %>
<%@ Register TagPrefix="FCKeditorV2" Namespace="FredCK.FCKeditorV2" Assembly="FredCK.FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>发布信息</title>
<script type="text/javascript" src="../../../script/Message.js"></script>
<style>body { font:13px sans-serif; } table.f td { padding:3px 6px; vertical-align:top; } table.f td.l { text-align:right; white-space:nowrap; }
iframe.up { width:360px; height:28px; border:0; vertical-align:middle; }</style>
<script type="text/javascript">
function $(id) { return document.getElementById(id); }
function MessageDone() { if (parent.back) parent.back(); }
</script>
</head>
<body>
<form id="myForm" runat="server">
<asp:HiddenField id="hdnTaskID" runat="server" />
<table class="f">
<tr><td class="l"><asp:Label id="titleLab" runat="server" Text="标题" /></td>
    <td colspan="3"><asp:TextBox id="title" runat="server" Columns="60" /><asp:RequiredFieldValidator id="RequiredTitle" runat="server" ControlToValidate="title" ErrorMessage="请输入标题" /></td></tr>
<tr><td class="l"><asp:Label id="Label5" runat="server" Text="关键字" /></td><td><asp:TextBox id="keyWords" runat="server" /></td>
    <td class="l">栏目</td>
    <td><asp:TextBox id="txtResourceKind" runat="server" ReadOnly="true" /><input type="hidden" id="txtResourceKindID" runat="server" />
        <select id="kindList" onchange="pickKind(this)"><option value="">-- 选择栏目 --</option></select></td></tr>
<tr><td class="l"><asp:Label id="Label2" runat="server" Text="发布范围" /></td>
    <td><asp:TextBox id="txtRange" runat="server" style="display:none" /><input type="hidden" id="txtRangeID" runat="server" value="2" />
        <select id="rangeList" onchange="$('txtRangeID').value = this.value; $('txtRange').value = this.options[this.selectedIndex].text;">
        <option value="2">内部发布</option><option value="3">外部发布</option><option value="1">暂不发布</option></select></td>
    <td class="l">来源</td><td><asp:TextBox id="fromBy" runat="server" /></td></tr>
<tr><td class="l">阅读范围</td>
    <td colspan="3">
    <label><input type="radio" name="PowerType" value="0" checked="checked" onclick="setPower(0)" />全部</label>
    <label><input type="radio" name="PowerType" value="1" onclick="setPower(1)" />人员</label>
    <label><input type="radio" name="PowerType" value="2" onclick="setPower(2)" />部门</label>
    <label><input type="radio" name="PowerType" value="3" onclick="setPower(3)" />角色</label>
    <label><input type="radio" name="PowerType" value="51" onclick="setPower(51)" />培训班</label>
    <input type="text" id="powerNames" readonly="readonly" size="40" /> <input type="button" value="选择" onclick="pickPower()" />
    <input type="hidden" id="iUserID" runat="server" /><input type="hidden" id="iDepartmentID" runat="server" />
    <input type="hidden" id="iRoleID" runat="server" /><input type="hidden" id="iTrainClassID" runat="server" /></td></tr>
<tr><td class="l">摘要</td><td colspan="3"><textarea id="Summary" runat="server" rows="2" cols="60"></textarea></td></tr>
<tr><td class="l">链接</td><td colspan="3"><label><input type="checkbox" id="IsUseURL" runat="server" />使用链接地址</label> <asp:TextBox id="txtURL" runat="server" Columns="40" />
    <asp:Label id="Label6" runat="server" Text="链接序号" /> <asp:TextBox id="shedule" runat="server" Width="60" /></td></tr>
<tr><td class="l">发布时间</td><td><asp:TextBox id="txtPublicDate" runat="server" /><asp:RequiredFieldValidator id="Requiredfieldvalidator11" runat="server" ControlToValidate="txtPublicDate" ErrorMessage="*" /></td>
    <td class="l">生效日期</td><td><asp:TextBox id="txtStartDate" runat="server" /><asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="txtStartDate" ErrorMessage="*" /></td></tr>
<tr><td class="l">有效天数</td><td><asp:TextBox id="txtValidDays" runat="server" Text="0" Width="60" /> (0 为不限)
    <asp:RequiredFieldValidator id="Requiredfieldvalidator2" runat="server" ControlToValidate="txtValidDays" ErrorMessage="*" /></td>
    <td class="l">标记</td><td><label><input type="checkbox" id="TopPoint" runat="server" />置顶</label> <label><input type="checkbox" id="IsScroll" runat="server" />滚动</label>
    <label><input type="checkbox" id="IsBoldRed" runat="server" />红色加粗</label> <label><input type="checkbox" id="IsNew" runat="server" />新</label>
    <asp:TextBox id="txtNewLastDays" runat="server" Width="40" /> 天</td></tr>
<tr><td class="l">内容</td><td colspan="3"><FCKeditorV2:FCKeditor id="FCKeditor1" runat="server" Width="600px" /><input type="hidden" id="Content" runat="server" /></td></tr>
<tr><td class="l">附件</td><td colspan="3"><input type="hidden" id="FileID" runat="server" /><div id="fileList"></div>
    <iframe class="up" id="fileUp"></iframe></td></tr>
<tr><td class="l">图片</td><td colspan="3"><input type="hidden" id="imgFileID" runat="server" /><span id="imgView"></span>
    <iframe class="up" id="imgUp"></iframe></td></tr>
<tr<%= ViewState["IsMessageStyle"] %>><td class="l">短信通知</td><td colspan="3"><label><input type="checkbox" id="IsMessageSend" runat="server" />发送短信</label>
    <textarea id="MessageContent" runat="server" rows="2" cols="50"></textarea></td></tr>
</table>
<asp:PlaceHolder id="pHolder" runat="server" />
<input type="button" id="btnSave" runat="server" value="保存发布" onclick="if (!Page_ClientValidate()) return false;" onserverclick="save_ServerClick" causesvalidation="false" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="parent.back ? parent.back() : history.back()" />
</form>
<script type="text/javascript">
var Add = WebRoot.OfficeManagement.SystemManager.system.PublishAdd;
// 栏目
(function () {
    var res = Add.GetKind(''), sel = $('kindList');
    if (res.error) return;
    var kinds = JSON.parse(unescape(res.value));
    for (var i = 0; i < kinds.length; i++) {
        var depth = kinds[i].AncestorID.split('|').length - 2;
        sel.options.add(new Option(new Array(depth + 1).join('　') + kinds[i].KindName, kinds[i].KindID));
    }
    sel.value = $('txtResourceKindID').value;
})();
function pickKind(sel) { $('txtResourceKindID').value = sel.value; $('txtResourceKind').value = sel.value ? sel.options[sel.selectedIndex].text.replace(/^　+/, '') : ''; }
// 阅读范围：人员、部门、角色、培训班的选择页返回编号与名称
var powerBox = { 1: 'iUserID', 2: 'iDepartmentID', 3: 'iRoleID', 51: 'iTrainClassID' }, powerType = 0;
function setPower(t) { powerType = t; $('powerNames').value = ''; for (var k in powerBox) $(powerBox[k]).value = ''; }
function setIds(ids, names) { $(powerBox[powerType]).value = ids.replace(/,$/, ''); $('powerNames').value = names.replace(/,$/, ''); }
function pickPower() {
    var sel = '../../../publicInfo/OfficeManagement/ShowSelect/';
    window.setSelectedUsers = setIds; window.DepartmentSelected = setIds; window.selectRoleBack = setIds; window.TrainingClassSelected = setIds;
    if (powerType == 1) window.open(sel + 'UserSelectMoreAll.aspx', 'pick', 'width=820,height=520');
    else if (powerType == 2) window.open(sel + 'DepartmentSelect.aspx', 'pick', 'width=620,height=460');
    else if (powerType == 3) window.open(sel + 'RoleSelect.aspx', 'pick', 'width=620,height=460');
    else if (powerType == 51) window.open(sel + 'TrainingClassSelectMore.aspx', 'pick', 'width=620,height=460');
}
// 附件与图片：各有一个附件组(uploadFile 取得)，由 ShowSelect/UploadFile 上传后调用 UploadSaved("记录号#文件名#地址#附件组")
function groupOf(id) { if (!$(id).value) { var res = Add.uploadFile(); $(id).value = unescape(res.value); } return $(id).value; }
$('fileUp').src = '../../../publicInfo/OfficeManagement/ShowSelect/UploadFile.aspx?SavePath=office&FileID=' + groupOf('FileID');
$('imgUp').src = '../../../publicInfo/OfficeManagement/ShowSelect/UploadFile.aspx?SavePath=news&FileID=' + groupOf('imgFileID');
function UploadSaved(s) {
    var a = s.split('#');
    if (a[3] == $('imgFileID').value) { $('imgView').innerHTML = '<img src="../../../' + a[2] + '" height="60" />'; $('imgUp').src = $('imgUp').src; }
    else { var d = document.createElement('div'); d.textContent = a[1]; $('fileList').appendChild(d); $('fileUp').src = $('fileUp').src; }
}
function UploadError(msg) { alert(msg); }
</script>
</body>
</html>
