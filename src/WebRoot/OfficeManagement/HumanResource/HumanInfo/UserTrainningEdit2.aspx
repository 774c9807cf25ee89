<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserTrainningEdit2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>培训记录</title>
</head>
<body>
<form id="Form1" runat="server">
<table id="Tab" runat="server">
<tr><td><asp:Label id="departmentIdLab" runat="server" Text="部门" /></td><td><asp:DropDownList id="departmentId" runat="server" />
    <asp:CompareValidator id="checkDepartmentId" runat="server" ControlToValidate="departmentId" Operator="NotEqual" ValueToCompare="0" ErrorMessage="请选择部门" /></td></tr>
<tr><td><asp:Label id="postLab" runat="server" Text="岗位" /></td><td><asp:DropDownList id="post" runat="server" />
    <asp:CompareValidator id="checkPost" runat="server" ControlToValidate="post" Operator="NotEqual" ValueToCompare="0" ErrorMessage="请选择岗位" /></td></tr>
<tr><td><asp:Label id="trainingDateLab" runat="server" Text="培训日期" /></td><td><asp:TextBox id="trainingDate" runat="server" /></td></tr>
<tr><td><asp:Label id="trainingCompanyLab" runat="server" Text="培训单位" /></td><td><asp:TextBox id="trainingCompany" runat="server" /></td></tr>
<tr><td><asp:Label id="trainingTypeLab" runat="server" Text="培训方式" /></td><td><asp:TextBox id="trainingType" runat="server" /></td></tr>
<tr><td><asp:Label id="trainingContentLab" runat="server" Text="培训内容" /></td><td><asp:TextBox id="trainingContent" runat="server" Width="300" /></td></tr>
<tr><td><asp:Label id="trainintResultLab" runat="server" Text="培训结果" /></td><td><asp:TextBox id="trainintResult" runat="server" Width="300" /></td></tr>
<tr><td><asp:Label id="isCertificateLab" runat="server" Text="证书" /></td><td><asp:TextBox id="isCertificate" runat="server" /></td></tr>
<tr><td><asp:Label id="remarkLab" runat="server" Text="备注" /></td><td><asp:TextBox id="remark" runat="server" Width="300" /></td></tr>
</table>
<asp:Button id="btnSave" runat="server" Text="保存" CausesValidation="false" />
<asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
