<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.DeptChangeEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改变动</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<asp:Label id="Label1" runat="server" Text="Label1" />
<asp:Button id="btnSave" runat="server" Text="btnSave" CausesValidation="false" OnClick="btnSave_Click" />
<asp:Button id="btnBack" runat="server" Text="btnBack" CausesValidation="false" OnClick="btnBack_Click" />
<asp:Label id="Label8" runat="server" Text="Label8" />
<asp:DropDownList id="ChangeTypeID" runat="server" />
<asp:Label id="Label4" runat="server" Text="Label4" />
<asp:DropDownList id="nowDepartmentID" runat="server" />
<asp:Label id="Label5" runat="server" Text="Label5" />
<asp:DropDownList id="nowPost" runat="server" />
<asp:Label id="Label6" runat="server" Text="Label6" />
<asp:DropDownList id="nowBusiness" runat="server" />
<asp:Label id="perLevelLab" runat="server" Text="perLevelLab" />
<asp:DropDownList id="nowSalaryLevel" runat="server" />
<table><tr id="Type2L1" runat="server"><td></td></tr></table>
<table><tr id="Type2L2" runat="server"><td></td></tr></table>
<asp:Label id="Label9" runat="server" Text="Label9" />
<asp:CheckBox id="isToContract" runat="server" />
<table><tr id="Kind" runat="server"><td></td></tr></table>
<asp:DropDownList id="ChangeKindID" runat="server" />
<span id="chkChangeKindID" runat="server"></span>
<table><tr id="KindLine" runat="server"><td></td></tr></table>
<asp:Label id="ForceDateLab" runat="server" Text="ForceDateLab" />
<asp:TextBox id="ForceDate" runat="server" />
<table><tr id="NL1" runat="server"><td></td></tr></table>
<table><tr id="N1" runat="server"><td></td></tr></table>
<input type="text" id="txtNewDepartmentName" runat="server" />
<input type="hidden" id="hidNewDepartmentID" runat="server" />
<table><tr id="NL2" runat="server"><td></td></tr></table>
<table><tr id="N2" runat="server"><td></td></tr></table>
<asp:Label id="Label2" runat="server" Text="Label2" />
<asp:DropDownList id="newPost" runat="server" />
<table><tr id="NL3" runat="server"><td></td></tr></table>
<table><tr id="N3" runat="server"><td></td></tr></table>
<asp:Label id="Label7" runat="server" Text="Label7" />
<asp:DropDownList id="newBusiness" runat="server" />
<table><tr id="NL4" runat="server"><td></td></tr></table>
<table><tr id="N4" runat="server"><td></td></tr></table>
<asp:Label id="nowLevelLab" runat="server" Text="nowLevelLab" />
<asp:DropDownList id="newSaleryLevel" runat="server" />
<table><tr id="NL5" runat="server"><td></td></tr></table>
<table><tr id="N5" runat="server"><td></td></tr></table>
<asp:Label id="fireTypeLab" runat="server" Text="fireTypeLab" />
<asp:DropDownList id="fireType" runat="server" />
<table><tr id="NL6" runat="server"><td></td></tr></table>
<table><tr id="N6" runat="server"><td></td></tr></table>
<asp:Label id="Label3" runat="server" Text="Label3" />
<asp:DropDownList id="issuranceInfo" runat="server" />
<table><tr id="NL7" runat="server"><td></td></tr></table>
<table><tr id="N7" runat="server"><td></td></tr></table>
<asp:Label id="Label10" runat="server" Text="Label10" />
<asp:TextBox id="salaryEndDate" runat="server" />
<table><tr id="T4SL" runat="server"><td></td></tr></table>
<table><tr id="T4S" runat="server"><td></td></tr></table>
<input type="checkbox" id="IsSalary" runat="server" />
<table><tr id="T4SalaryMoneyL" runat="server"><td></td></tr></table>
<table><tr id="T4SalaryMoney" runat="server"><td></td></tr></table>
<input type="text" id="SalaryMoney" runat="server" />
<table><tr id="FL8" runat="server"><td></td></tr></table>
<table><tr id="F8" runat="server"><td></td></tr></table>
<asp:Label id="Label11" runat="server" Text="Label11" />
<asp:DropDownList id="isDifficulty" runat="server" />
<table><tr id="FL10" runat="server"><td></td></tr></table>
<table><tr id="F10" runat="server"><td></td></tr></table>
<asp:TextBox id="WorkDate" runat="server" />
<table><tr id="FL9" runat="server"><td></td></tr></table>
<table><tr id="F9" runat="server"><td></td></tr></table>
<asp:Label id="Label13" runat="server" Text="Label13" />
<asp:TextBox id="beginWorkDate" runat="server" />
<asp:Label id="ChangeReasonLab" runat="server" Text="ChangeReasonLab" />
<asp:TextBox id="Reamrk" runat="server" />
</form>

</body>
</html>
