<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_AccountInfoEditor" %>
<%@ Register Assembly="BPM" Namespace="XFormDesigner.Framework.Web.UI" TagPrefix="xf" %>
<h4>个人信息</h4><asp:Label id="_labUInfoCaption" runat="server" />
<table>
<tr><td>帐号</td><td><asp:Label id="_labAccount" runat="server" /></td></tr>
<tr><td>姓名</td><td><asp:TextBox id="_txtFullName" runat="server" /></td></tr>
<tr><td>说明</td><td><asp:TextBox id="_txtDesc" runat="server" /></td></tr>
<tr><td>性别</td><td><asp:RadioButtonList id="_rdoSex" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="Male" /><asp:ListItem Value="Female" /></asp:RadioButtonList></td></tr>
<tr><td>出生日期</td><td><xf:XDateTimePicker id="_txtBirthday" runat="server" /></td></tr>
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
