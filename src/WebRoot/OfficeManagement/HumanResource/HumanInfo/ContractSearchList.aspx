<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.ContractSearchList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>合同查询</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<asp:TextBox id="ContractID" runat="server" />
<asp:Label id="flowBeginDateLab" runat="server" Text="flowBeginDateLab" />
<asp:Repeater id="MyRepeater" runat="server"><ItemTemplate><label><input type="radio" name="rpt" value="<%# Eval("ID") %>" onclick="document.getElementById('ReportID').value=this.value" /><%# Eval("ReportName") %></label> </ItemTemplate></asp:Repeater>
<asp:Button id="btnQuery" runat="server" Text="btnQuery" CausesValidation="false" OnClick="btnQuery_Click" />
<input type="button" id="btnBack" runat="server" value="btnBack" />
<input type="text" id="txtNewDepartmentName" runat="server" />
<input type="hidden" id="hidDepartmentID" runat="server" />
<asp:Label id="Label2" runat="server" Text="Label2" />
<asp:TextBox id="userName" runat="server" />
<input type="hidden" id="hidUserID" runat="server" />
<asp:Label id="Label4" runat="server" Text="Label4" />
<asp:DropDownList id="post" runat="server" />
<asp:Label id="Label3" runat="server" Text="Label3" />
<asp:CheckBoxList id="isDifficulty" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
<asp:DropDownList id="userType" runat="server" />
<asp:TextBox id="BeginDate" runat="server" />
<asp:TextBox id="EndDate" runat="server" />
<asp:TextBox id="BegBeginDate" runat="server" />
<asp:TextBox id="BegEndDate" runat="server" />
<asp:TextBox id="EndBeginDate" runat="server" />
<asp:TextBox id="EndEndDate" runat="server" />
<input type="checkbox" id="IsNoEnd" runat="server" />
<asp:CheckBoxList id="IsStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
<asp:TextBox id="ReportID" runat="server" />
<asp:LinkButton id="printButton" runat="server" Text="printButton" CausesValidation="false" OnClick="printButton_Click" />
<asp:Label id="lblCurrentPage" runat="server" Text="lblCurrentPage" />
<asp:Label id="lblTotalPage" runat="server" Text="lblTotalPage" />
<asp:Label id="lblRecNum" runat="server" Text="lblRecNum" />
<asp:DropDownList id="ddlCurrentPage" runat="server" />
<asp:LinkButton id="lnkFirst" runat="server" Text="lnkFirst" CausesValidation="false" />
<asp:LinkButton id="lnkPrevious" runat="server" Text="lnkPrevious" CausesValidation="false" />
<asp:LinkButton id="lnkNext" runat="server" Text="lnkNext" CausesValidation="false" />
<asp:LinkButton id="lnkLast" runat="server" Text="lnkLast" CausesValidation="false" />
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="20" />
</form>

</body>
</html>
