<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.FireList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>离职记录</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="form1" runat="server">
<asp:Button id="btnAdd" runat="server" Text="btnAdd" CausesValidation="false" />
<asp:Button id="btnBack" runat="server" Text="btnBack" CausesValidation="false" />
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
