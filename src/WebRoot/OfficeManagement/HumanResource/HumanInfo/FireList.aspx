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
<div><asp:LinkButton id="lnkFirst" runat="server" Text="首页" CommandName="First" CausesValidation="false" /></div>
<div><asp:LinkButton id="lnkPrevious" runat="server" Text="上页" CommandName="Previous" CausesValidation="false" /></div>
<div><asp:LinkButton id="lnkNext" runat="server" Text="下页" CommandName="Next" CausesValidation="false" /></div>
<div><asp:LinkButton id="lnkLast" runat="server" Text="末页" CommandName="Last" CausesValidation="false" /></div>
<div><asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" PagerStyle-Visible="false" OnItemCommand="DataOperate"><Columns><asp:TemplateColumn HeaderText="操作"><ItemTemplate> <asp:LinkButton ID="btnView" runat="server" CommandName="view" Text="查看" CausesValidation="false" /> <input type="hidden" runat="server" value='<%# Eval("ID") %>' /> <asp:LinkButton ID="btnDelete" runat="server" CommandName="cancle" Text="撤消" CausesValidation="false" /></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="TypeName" HeaderText="类型" /><asp:BoundColumn DataField="Title" HeaderText="标题" /><asp:BoundColumn DataField="ForceDate" HeaderText="日期" DataFormatString="{0:yyyy-MM-dd}" /><asp:BoundColumn DataField="Summary" HeaderText="备注" /><asp:BoundColumn DataField="OperatorUserName" HeaderText="操作人" /></Columns></asp:DataGrid></div>
</form>

</body>
</html>
