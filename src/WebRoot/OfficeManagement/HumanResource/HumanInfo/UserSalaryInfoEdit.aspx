<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserSalaryInfoEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>薪资信息</title>
<style>body{font-size:12px} table.f td{padding:2px 5px} table.f td.l{text-align:right} .req{color:red} .hid{display:none}</style>
<script src="../../../script/DepartmentLookup.js"></script>
<script>window.onload = function () { DepartmentLookup('txtDepartmentName', 'SalaryDepartmentID'); };</script>
</head>
<body>
<form id="myForm" runat="server">
<table class="f">
<tr><td class="l">发薪</td><td><asp:CheckBoxList id="IsSalary" runat="server" RepeatLayout="Flow"><asp:ListItem Value="1">发放工资</asp:ListItem></asp:CheckBoxList></td></tr>
<tr><td class="l">发薪部门</td><td><input type="text" id="txtDepartmentName" runat="server" /><input type="text" id="SalaryDepartmentID" runat="server" class="hid" /><img id="cSalaryDepartmentID" runat="server" src="../../../images/icon/s.gif" alt="" /></td></tr>
<tr><td class="l">社保地区</td><td><asp:DropDownList id="AreaType" runat="server" /><span id="chkAreaType" runat="server" class="req">*</span><asp:CompareValidator id="reqAreaType" runat="server" ControlToValidate="AreaType" ValueToCompare="0" Operator="NotEqual" Enabled="false" /></td></tr>
<tr><td class="l">工龄</td><td><%= WorkYear %> 年</td></tr>
</table>
</form>
</body>
</html>
