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
<div><asp:Button id="btnAdd" runat="server" Text="新增" CausesValidation="false" /></div>
<div><asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" /></div>
<div><asp:Label id="lblCurrentPage" runat="server" Text="" /></div>
<div><asp:Label id="lblTotalPage" runat="server" Text="" /></div>
<div><asp:Label id="lblRecNum" runat="server" Text="" /></div>
<div>页 <asp:DropDownList id="ddlCurrentPage" runat="server" AutoPostBack="true" /></div>
<div><asp:LinkButton id="lnkFirst" runat="server" Text="首页" CausesValidation="false" /></div>
<div><asp:LinkButton id="lnkPrevious" runat="server" Text="上页" CausesValidation="false" /></div>
<div><asp:LinkButton id="lnkNext" runat="server" Text="下页" CausesValidation="false" /></div>
<div><asp:LinkButton id="lnkLast" runat="server" Text="末页" CausesValidation="false" /></div>
<div><asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="20" /></div>
</form>

</body>
</html>
