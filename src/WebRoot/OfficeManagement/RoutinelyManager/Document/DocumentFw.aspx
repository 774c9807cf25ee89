<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentFw" %>
<%@ Register TagPrefix="FCKeditorV2" Namespace="FredCK.FCKeditorV2" Assembly="FredCK.FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>回复/转发公文</title>
<script type="text/javascript" src="../../../script/Message.js"></script>
<script type="text/javascript" src="../../../script/File.js"></script>
<script type="text/javascript" src="../../../script/Document.js"></script>
<style>body { font:13px sans-serif; } table.f td { padding:3px 6px; vertical-align:top; } table.f td.l { text-align:right; white-space:nowrap; }
.more { display:none; }</style>
</head>
<body>
<h3><%= ViewState["Title"] %>公文</h3>
<form id="Form1" runat="server" enctype="multipart/form-data">
<table class="f">
<tr><td class="l">文号</td><td><input type="text" id="DocCode" runat="server" /></td>
    <td class="l">类别</td><td><asp:DropDownList id="ClassID" runat="server" /></td></tr>
<tr><td class="l">标题</td><td colspan="3"><input type="text" id="Title" runat="server" size="60" /></td></tr>
<tr><td class="l">主送</td><td colspan="3"><textarea id="ChiefRelateUserName" runat="server" rows="2" cols="60" readonly="readonly"></textarea>
    <input type="button" value="选择人员" onclick="pickUsers('C')" /> <input type="button" value="选择部门" onclick="pickDepartments('C')" />
    <input type="hidden" id="hidCUserID" runat="server" /><input type="hidden" id="hidCDepartmentID" runat="server" /></td></tr>
<tr<%= ViewState["Style"] %>><td class="l">抄送</td><td colspan="3"><textarea id="MinorRelateUserName" runat="server" rows="2" cols="60" readonly="readonly"></textarea>
    <input type="button" value="选择人员" onclick="pickUsers('M')" /> <input type="button" value="选择部门" onclick="pickDepartments('M')" />
    <input type="hidden" id="hidMUserID" runat="server" /><input type="hidden" id="hidMDepartmentID" runat="server" /></td></tr>
<tr><td class="l">发文单位</td><td><input type="text" id="SendOrg" runat="server" /></td>
    <td class="l">有效期至</td><td><input type="text" id="ValidData" runat="server" size="12" /></td></tr>
<tr><td class="l">正文</td><td colspan="3"><FCKeditorV2:FCKeditor id="FCKeditor1" runat="server" Width="640px" /><input type="hidden" id="Content" runat="server" /></td></tr>
<tr><td class="l">附件</td><td colspan="3"><asp:Panel id="affix" runat="server" /><div id="_FileList"></div>
    <div id="_UploadList"></div><input type="file" id="UploadNow" /> <input type="button" value="上传" onclick="uploadNow()" />
    <div>或随公文一起上传：<input type="file" id="File1" runat="server" /> <a href="javascript:void(0)" onclick="moreFile()">再添加</a></div>
    <div class="more"><input type="file" id="File2" runat="server" /></div>
    <div class="more"><input type="file" id="File3" runat="server" /></div>
    <div class="more"><input type="file" id="File4" runat="server" /></div>
    <div class="more"><input type="file" id="File5" runat="server" /></div>
    <div class="more"><input type="file" id="File6" runat="server" /></div>
    <div class="more"><input type="file" id="File7" runat="server" /></div>
    <div class="more"><input type="file" id="File8" runat="server" /></div>
    <div class="more"><input type="file" id="File9" runat="server" /></div>
    <div class="more"><input type="file" id="File10" runat="server" /></div></td></tr>
<tr><td class="l">提醒</td><td colspan="3"><label><input type="checkbox" id="IsTimeMsg" runat="server" />给收件人定时提醒</label></td></tr>
<tr<%= IsMessageStyle %>><td class="l">短信通知</td><td colspan="3"><label><input type="checkbox" id="IsMessageSend" runat="server" />发送短信</label>
    <textarea id="MessageContent" runat="server" rows="2" cols="50"></textarea></td></tr>
</table>
<input type="button" id="btnSave" runat="server" value="发送" onclick="if (checkSend()) __doPostBack('LinkSave2', '');" />
<asp:LinkButton id="LinkSave1" runat="server" OnClick="LinkSave1_Click" OnClientClick="return checkDoc();">暂存</asp:LinkButton>
<asp:LinkButton id="LinkSave2" runat="server" OnClick="LinkSave2_Click" style="display:none">发送</asp:LinkButton>
<input type="button" value="返回" onclick="back()" />
</form>
<script type="text/javascript">
function moreFile() { for (var i = 2; i <= 10; i++) if ($('File' + i).parentNode.style.display != 'block') { $('File' + i).parentNode.style.display = 'block'; return; } }
initRelate('C', $('ChiefRelateUserName').value, '');
</script>
</body>
</html>
