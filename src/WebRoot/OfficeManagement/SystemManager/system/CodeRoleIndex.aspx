<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.CodeRoleIndex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>业务编码规则</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td>编码名称</td><td><asp:TextBox id="txtCodeTypeName" runat="server" ReadOnly="true" /></td></tr>
<tr><td>前缀</td><td><asp:TextBox id="txtPrefix" runat="server" /></td></tr>
<tr><td>日期规则</td><td><asp:DropDownList id="ddlCodeRole" runat="server" /></td></tr>
<tr><td>流水号长度</td><td><asp:TextBox id="txtLength" runat="server" />
    <asp:RequiredFieldValidator id="Requiredfieldvalidator3" runat="server" ControlToValidate="txtLength" ErrorMessage="请输入流水号长度" />
    <asp:CompareValidator id="CompareValidator1" runat="server" ControlToValidate="txtLength" Operator="DataTypeCheck" Type="Integer" ErrorMessage="流水号长度必须是整数" /></td></tr>
<tr><td>后缀</td><td><asp:TextBox id="txtPostfix" runat="server" /></td></tr>
<tr><td>下一流水号</td><td><asp:TextBox id="txtBeginNo" runat="server" />
    <asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="txtBeginNo" ErrorMessage="请输入流水号" />
    <asp:CompareValidator id="Comparevalidator3" runat="server" ControlToValidate="txtBeginNo" Operator="DataTypeCheck" Type="Integer" ErrorMessage="流水号必须是整数" />
    <asp:CompareValidator id="CompareValidator2" runat="server" ControlToValidate="txtBeginNo" Operator="GreaterThanEqual" ValueToCompare="0" Type="Integer" ErrorMessage="流水号不能小于 0" /></td></tr>
<tr><td>备注</td><td><asp:TextBox id="txtRemark" runat="server" TextMode="MultiLine" Columns="40" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="btnSave" runat="server" Text="保存" />
<asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
