<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserChangeDetail" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>人员变动明细</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<asp:Repeater id="MyRepeater" runat="server"><ItemTemplate><label><input type="radio" name="rpt" value="<%# Eval("ID") %>" onclick="document.getElementById('ReportID').value=this.value" /><%# Eval("ReportName") %></label> </ItemTemplate></asp:Repeater>
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="20" />
<asp:Button id="btnQuery" runat="server" Text="btnQuery" CausesValidation="false" OnClick="btnQuery_Click" />
<asp:TextBox id="BeginDate" runat="server" />
<asp:TextBox id="EndDate" runat="server" />
<input type="text" id="txtNewDepartmentName" runat="server" />
<input type="hidden" id="hidDepartmentID" runat="server" />
<asp:TextBox id="userName" runat="server" />
<asp:DropDownList id="userType" runat="server" />
<asp:DropDownList id="changeType" runat="server" />
<asp:DropDownList id="ChangeKindID" runat="server" />
<input type="text" id="PostName" runat="server" />
<input type="hidden" id="PostID" runat="server" />
<asp:PlaceHolder id="jsPc" runat="server" />
<input type="text" id="BusinessName" runat="server" />
<input type="hidden" id="BusinessID" runat="server" />
<span id="tobar" runat="server"></span>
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
</form>

</body>
</html>
