<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.UserPasswdSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改密码</title>
<style>td { padding:4px; } .msg { color:#b00; }</style>
</head>
<body>
<form id="System_UserPassWord_Change" runat="server">
<h3>修改密码</h3>
<asp:Label id="msg" runat="server" CssClass="msg" />
<table>
<tr><td>旧密码</td><td><asp:TextBox id="txtOldPwd" runat="server" TextMode="Password" /><asp:RequiredFieldValidator id="vrftxtOldPwd" runat="server" ControlToValidate="txtOldPwd" ErrorMessage="请输入旧密码" Text="*" /></td></tr>
<tr><td>新密码</td><td><asp:TextBox id="txtNewPwd" runat="server" TextMode="Password" /><asp:RequiredFieldValidator id="vrftxtNewPwd" runat="server" ControlToValidate="txtNewPwd" ErrorMessage="请输入新密码" Text="*" /> 6 位以上字母与数字</td></tr>
<tr><td>确认新密码</td><td><asp:TextBox id="txtOKPwd" runat="server" TextMode="Password" /><asp:RequiredFieldValidator id="vrftxtOKPwd" runat="server" ControlToValidate="txtOKPwd" ErrorMessage="请再次输入新密码" Text="*" />
<asp:CompareValidator id="vcvtxtOKPwd" runat="server" ControlToValidate="txtOKPwd" ControlToCompare="txtNewPwd" ErrorMessage="两次输入的新密码不同" Text="*" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnClose" runat="server" Text="取消" CausesValidation="false" />
</form>
<script type="text/javascript">
// 登录时要求修改密码(本页为顶层窗口)：保存后进入主界面，取消则回到登录页
if (window === top && window.returnValue === true) location = '../../../MainUI/Main.aspx';
if (window === top && window.returnValue === false) location = '../../../Default.aspx';
</script>
</body>
</html>
