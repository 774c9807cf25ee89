<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.SystemManager.system.PublishEdit" %>
<%@ Register TagPrefix="FCKeditorV2" Namespace="FredCK.FCKeditorV2" Assembly="FredCK.FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改信息</title>
<script type="text/javascript" src="../../../script/Message.js"></script>
<script type="text/javascript" src="../../../script/File.js"></script>
<style>body { font:13px sans-serif; } table.f td { padding:3px 6px; vertical-align:top; } table.f td.l { text-align:right; white-space:nowrap; }
iframe.up { width:420px; height:150px; border:0; }</style>
<script type="text/javascript">
function $(id) { return document.getElementById(id); }
function MessageDone() { windowGo('PublishQueryList.aspx'); }
function windowGo(url) { window.location = url; }
</script>
</head>
<body>
<form id="myForm" runat="server">
<table class="f">
<tr><td class="l"><asp:Label id="titleLab" runat="server" Text="标题" /></td>
    <td colspan="3"><asp:TextBox id="title" runat="server" Columns="60" /><asp:RequiredFieldValidator id="RequiredTitle" runat="server" ControlToValidate="title" ErrorMessage="请输入标题" /></td></tr>
<tr><td class="l"><asp:Label id="Label5" runat="server" Text="关键字" /></td><td><asp:TextBox id="keyWords" runat="server" /></td>
    <td class="l"><asp:Label id="Label7" runat="server" Text="来源" /></td><td><asp:TextBox id="fromBy" runat="server" /></td></tr>
<tr><td class="l"><asp:Label id="Label2" runat="server" Text="发布范围" /></td>
    <td><asp:DropDownList id="pRange" runat="server" AutoPostBack="true" OnSelectedIndexChanged="pRange_SelectedIndexChanged">
        <asp:ListItem Value="2">内部发布</asp:ListItem><asp:ListItem Value="3">外部发布</asp:ListItem><asp:ListItem Value="1">暂不发布</asp:ListItem></asp:DropDownList></td>
    <td class="l">栏目</td><td><asp:DropDownList id="resourceKind" runat="server" /></td></tr>
<tr><td class="l"><asp:Label id="Label8" runat="server" Text="阅读范围" /></td>
    <td colspan="3">
    <label><input type="radio" id="Type_0" runat="server" name="PowerType" value="0" onclick="setPower(0)" />全部</label>
    <label><input type="radio" id="Type_1" runat="server" name="PowerType" value="1" onclick="setPower(1)" />人员</label>
    <label><input type="radio" id="Type_2" runat="server" name="PowerType" value="2" onclick="setPower(2)" />部门</label>
    <label><input type="radio" id="Type_3" runat="server" name="PowerType" value="3" onclick="setPower(3)" />角色</label>
    <label><input type="radio" id="Type_51" runat="server" name="PowerType" value="51" onclick="setPower(51)" />培训班</label>
    <textarea id="PowerUser" runat="server" readonly="readonly" rows="1" cols="40"></textarea> <input type="button" value="选择" onclick="pickPower()" />
    <input type="hidden" id="iUserID" runat="server" /><input type="hidden" id="iDepartmentID" runat="server" />
    <input type="hidden" id="iRoleID" runat="server" /><input type="hidden" id="iTrainClassID" runat="server" /></td></tr>
<tr><td class="l"><asp:Label id="Label6" runat="server" Text="链接序号" /></td><td><asp:TextBox id="shedule" runat="server" Width="60" /></td>
    <td class="l">发布时间</td><td><asp:TextBox id="txtPublicDate" runat="server" /><asp:RequiredFieldValidator id="Requiredfieldvalidator11" runat="server" ControlToValidate="txtPublicDate" ErrorMessage="*" /></td></tr>
<tr><td class="l"><asp:Label id="lblStartDate" runat="server" Text="生效日期" /></td><td><asp:TextBox id="txtStartDate" runat="server" /></td>
    <td class="l"><asp:Label id="Label1" runat="server" Text="有效天数" /></td><td><asp:TextBox id="txtValidDays" runat="server" Width="60" /> (0 为不限)</td></tr>
<tr><td class="l">置顶</td><td><asp:RadioButtonList id="rblTopPoint" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></td>
    <td class="l">滚动</td><td><asp:RadioButtonList id="rblIsScroll" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td class="l">新</td><td colspan="3"><asp:RadioButtonList id="rblIsNew" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList>
    <asp:TextBox id="txtNewLastDays" runat="server" Width="40" /> 天</td></tr>
<tr><td class="l">内容</td><td colspan="3"><FCKeditorV2:FCKeditor id="FCKeditor1" runat="server" Width="600px" /><input type="hidden" id="Content" runat="server" /></td></tr>
<tr><td class="l">附件</td><td colspan="3"><asp:Panel id="affixLab" runat="server"><div id="_FileList"><%= GetEditFileList %></div></asp:Panel>
    <iframe class="up" src="../../../SystemManager/system/MultiUpload.aspx?ID=<%= ViewState["Id"] %>&amp;menu=submit&amp;url=<%= HttpUtility.UrlEncode(Request.Url.AbsolutePath + "?id=" + ViewState["Id"]) %>"></iframe></td></tr>
<tr<%= IsMessageStyle %>><td class="l">短信通知</td><td colspan="3"><label><input type="checkbox" id="IsMessageSend" runat="server" />发送短信</label>
    <textarea id="MessageContent" runat="server" rows="2" cols="50"></textarea></td></tr>
</table>
<asp:PlaceHolder id="pHolder" runat="server" />
<input type="button" id="btnSave" runat="server" value="保存" onclick="if (!Page_ClientValidate()) return false;" onserverclick="save_ServerClick" causesvalidation="false" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="windowGo('PublishQueryList.aspx')" />
</form>
<script type="text/javascript">
var powerBox = { 1: 'iUserID', 2: 'iDepartmentID', 3: 'iRoleID', 51: 'iTrainClassID' }, powerType = 0;
var checkedType = document.querySelector('input[name=PowerType]:checked'); if (checkedType) powerType = checkedType.value;
function setPower(t) { powerType = t; $('PowerUser').value = ''; for (var k in powerBox) $(powerBox[k]).value = ''; }
function setIds(ids, names) { $(powerBox[powerType]).value = ids.replace(/,$/, ''); $('PowerUser').value = names.replace(/,$/, ''); }
function pickPower() {
    var sel = '../../../publicInfo/OfficeManagement/ShowSelect/';
    window.setSelectedUsers = setIds; window.DepartmentSelected = setIds; window.selectRoleBack = setIds; window.TrainingClassSelected = setIds;
    if (powerType == 1) window.open(sel + 'UserSelectMoreAll.aspx', 'pick', 'width=820,height=520');
    else if (powerType == 2) window.open(sel + 'DepartmentSelect.aspx', 'pick', 'width=620,height=460');
    else if (powerType == 3) window.open(sel + 'RoleSelect.aspx', 'pick', 'width=620,height=460');
    else if (powerType == 51) window.open(sel + 'TrainingClassSelectMore.aspx', 'pick', 'width=620,height=460');
}
</script>
</body>
</html>
