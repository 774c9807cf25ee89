<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.DeptChangeAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>员工变动</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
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
<asp:Label id="ChangeReasonLab" runat="server" Text="ChangeReasonLab" />
<asp:TextBox id="ChangeReason" runat="server" />
<asp:DropDownList id="ChangeKindID" runat="server" />
<span id="chkChangeKindID" runat="server"></span>
<asp:Label id="Label3" runat="server" Text="Label3" />
<asp:TextBox id="ForceDate" runat="server" />
<asp:Label id="Label1" runat="server" Text="Label1" />
<input type="text" id="txtNewDepartmentName" runat="server" />
<input type="hidden" id="hidNewDepartmentID" runat="server" />
<asp:Label id="Label2" runat="server" Text="Label2" />
<asp:DropDownList id="newPost" runat="server" />
<asp:Label id="Label7" runat="server" Text="Label7" />
<asp:DropDownList id="newBusiness" runat="server" />
<asp:Label id="nowLevelLab" runat="server" Text="nowLevelLab" />
<asp:DropDownList id="newSaleryLevel" runat="server" />
</form>

</body>
</html>
