<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_AccountMgr" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="XFormDesigner.Framework.Web.UI" TagPrefix="xf" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>帐户管理</title>
</head>
<body>
<form id="form1" runat="server">
<uc:PageHeader id="PageHeader" runat="server" />
<asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="AccountMgr.aspx" Text="个人信息" /> | <asp:HyperLink id="HyperLink2" runat="server" NavigateUrl="AccountMgr.aspx?md=chgpwd" Text="修改密码" />
<asp:Panel id="_pnlUInfo" runat="server" Visible="false">
<h4><asp:Label id="_labUInfoCaption" runat="server" Text="个人信息" /></h4>
<table>
<tr><td>帐号</td><td><asp:Label id="_labAccount" runat="server" /></td></tr>
<tr><td>姓名</td><td><asp:TextBox id="_txtFullName" runat="server" /></td></tr>
<tr><td>说明</td><td><asp:TextBox id="_txtDesc" runat="server" /></td></tr>
<tr><td>性别</td><td><asp:RadioButtonList id="_rdoSex" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="Male" /><asp:ListItem Value="Female" /><asp:ListItem Value="Unspecified" Text="未填" /></asp:RadioButtonList></td></tr>
<tr><td>出生日期</td><td><asp:TextBox id="_txtBirthday" runat="server" /><xf:XDateTimePicker id="XDateTimePicker1" runat="server" Visible="false" /></td></tr>
<tr><td>员工编号</td><td><asp:TextBox id="_txtHRID" runat="server" /></td></tr>
<tr><td>入职日期</td><td><xf:XDateTimePicker id="_txtDateHired" runat="server" /></td></tr>
<tr><td>部门</td><td><asp:TextBox id="_txtOffice" runat="server" /></td></tr>
<tr><td>成本中心</td><td><asp:TextBox id="_txtCostCenter" runat="server" /></td></tr>
<tr><td>办公电话</td><td><asp:TextBox id="_txtTel" runat="server" /></td></tr>
<tr><td>家庭电话</td><td><asp:TextBox id="_txtHTel" runat="server" /></td></tr>
<tr><td>手机</td><td><asp:TextBox id="_txtMTel" runat="server" /></td></tr>
<tr><td>电子邮件</td><td><asp:TextBox id="_txtEMail" runat="server" /></td></tr>
<tr><td>主页</td><td><asp:TextBox id="_txtWebSite" runat="server" /></td></tr>
</table>
<asp:Button id="_btnSaveUInfo" runat="server" Text="保存" OnClick="SaveUInfo_Click" CausesValidation="false" />
</asp:Panel>
<asp:Panel id="_pnlPwd" runat="server" Visible="false">
<h4><asp:Label id="_labPwdCaption" runat="server" Text="修改密码" /></h4>
<table>
<tr><td>帐号</td><td><asp:Label id="_labAccountPwd" runat="server" /></td></tr>
<tr><td>原密码</td><td><asp:TextBox id="_txtPwdOrg" runat="server" TextMode="Password" /></td></tr>
<tr><td>新密码</td><td><asp:TextBox id="_txtPwdNew" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认新密码</td><td><asp:TextBox id="_txtPwdCfm" runat="server" TextMode="Password" /></td></tr>
</table>
<asp:Button id="_btnChgPWD" runat="server" Text="修改" OnClick="ChgPWD_Click" CausesValidation="false" />
</asp:Panel>
<asp:Panel id="_pnlPwdCfm" runat="server" Visible="false">
<h4><asp:Label id="_labPwdCaptionCfm" runat="server" Text="修改密码" /></h4><asp:Label id="_labPwdCfm" runat="server" Text="密码已修改，下次登录请用新密码。" />
</asp:Panel>
</form>
</body>
</html>
