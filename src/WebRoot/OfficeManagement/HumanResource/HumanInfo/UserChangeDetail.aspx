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
<div><asp:Repeater id="MyRepeater" runat="server"><ItemTemplate><label><input type="radio" name="rpt" value="<%# Eval("ID") %>" onclick="document.getElementById('ReportID').value=this.value" /><%# Eval("ReportName") %></label> </ItemTemplate></asp:Repeater></div>
<div><asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="20" /></div>
<div><asp:Button id="btnQuery" runat="server" Text="查询" CausesValidation="false" OnClick="btnQuery_Click" /></div>
<div>签订日期从 <asp:TextBox id="BeginDate" runat="server" /></div>
<div>到 <asp:TextBox id="EndDate" runat="server" /></div>
<div>部门 <input type="text" id="txtNewDepartmentName" runat="server" /></div>
<input type="hidden" id="hidDepartmentID" runat="server" />
<div>姓名 <asp:TextBox id="userName" runat="server" /></div>
<div>员工类别 <asp:DropDownList id="userType" runat="server" /></div>
<div>变动类型 <asp:DropDownList id="changeType" runat="server"><asp:ListItem Value="1">入职</asp:ListItem><asp:ListItem Value="6">复职</asp:ListItem><asp:ListItem Value="3">调动</asp:ListItem><asp:ListItem Value="4">离职</asp:ListItem><asp:ListItem Value="5">晋升调薪</asp:ListItem></asp:DropDownList></div>
<div>变动属性 <asp:DropDownList id="ChangeKindID" runat="server" /></div>
<div>岗位 <input type="text" id="PostName" runat="server" /></div>
<input type="hidden" id="PostID" runat="server" />
<div><asp:PlaceHolder id="jsPc" runat="server" /></div>
<div>职位 <input type="text" id="BusinessName" runat="server" /></div>
<input type="hidden" id="BusinessID" runat="server" />
<div><span id="tobar" runat="server"></span></div>
<div>报表版式 <asp:TextBox id="ReportID" runat="server" /></div>
<div><asp:LinkButton id="printButton" runat="server" Text="打印" CausesValidation="false" OnClick="printButton_Click" /></div>
<div><asp:Label id="lblCurrentPage" runat="server" Text="" /></div>
<div><asp:Label id="lblTotalPage" runat="server" Text="" /></div>
<div><asp:Label id="lblRecNum" runat="server" Text="" /></div>
<div>页 <asp:DropDownList id="ddlCurrentPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCurrentPage_SelectedIndexChanged" /></div>
<div><asp:LinkButton id="lnkFirst" runat="server" Text="首页" CommandName="First" CausesValidation="false" OnClick="Link_Click" /></div>
<div><asp:LinkButton id="lnkPrevious" runat="server" Text="上页" CommandName="Previous" CausesValidation="false" OnClick="Link_Click" /></div>
<div><asp:LinkButton id="lnkNext" runat="server" Text="下页" CommandName="Next" CausesValidation="false" OnClick="Link_Click" /></div>
<div><asp:LinkButton id="lnkLast" runat="server" Text="末页" CommandName="Last" CausesValidation="false" OnClick="Link_Click" /></div>
</form>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
<script type="text/javascript">DepartmentLookup("txtNewDepartmentName", "hidDepartmentID", false);</script>

</body>
</html>
