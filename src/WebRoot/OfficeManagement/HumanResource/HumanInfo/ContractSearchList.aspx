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
<div><asp:TextBox id="ContractID" runat="server" /></div>
<div><asp:Label id="flowBeginDateLab" runat="server" Text="" /></div>
<div><asp:Repeater id="MyRepeater" runat="server"><ItemTemplate><label><input type="radio" name="rpt" value="<%# Eval("ID") %>" onclick="document.getElementById('ReportID').value=this.value" /><%# Eval("ReportName") %></label> </ItemTemplate></asp:Repeater></div>
<div><asp:Button id="btnQuery" runat="server" Text="查询" CausesValidation="false" OnClick="btnQuery_Click" /></div>
<div><input type="button" id="btnBack" runat="server" value="返回" /></div>
<div>部门 <input type="text" id="txtNewDepartmentName" runat="server" /></div>
<input type="hidden" id="hidDepartmentID" runat="server" />
<div><asp:Label id="Label2" runat="server" Text="" /></div>
<div>姓名 <asp:TextBox id="userName" runat="server" /></div>
<input type="hidden" id="hidUserID" runat="server" />
<div><asp:Label id="Label4" runat="server" Text="" /></div>
<div>岗位 <asp:DropDownList id="post" runat="server" /></div>
<div><asp:Label id="Label3" runat="server" Text="" /></div>
<div>员工状态 <asp:CheckBoxList id="isDifficulty" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></div>
<div>员工类别 <asp:DropDownList id="userType" runat="server" /></div>
<div>签订日期从 <asp:TextBox id="BeginDate" runat="server" /></div>
<div>到 <asp:TextBox id="EndDate" runat="server" /></div>
<div>开始日期从 <asp:TextBox id="BegBeginDate" runat="server" /></div>
<div>到 <asp:TextBox id="BegEndDate" runat="server" /></div>
<div>结束日期从 <asp:TextBox id="EndBeginDate" runat="server" /></div>
<div>到 <asp:TextBox id="EndEndDate" runat="server" /></div>
<div>无固定期限 <input type="checkbox" id="IsNoEnd" runat="server" /></div>
<div>合同状态 <asp:CheckBoxList id="IsStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></div>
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
<div><asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" PagerStyle-Visible="false"><Columns><asp:BoundColumn DataField="UserName" HeaderText="姓名" /><asp:BoundColumn DataField="DepartmentName" HeaderText="部门" /><asp:BoundColumn DataField="PostName" HeaderText="岗位" /><asp:BoundColumn DataField="ContractCode" HeaderText="合同编号" /><asp:BoundColumn DataField="ContractTypeName" HeaderText="合同类型" /><asp:BoundColumn DataField="SignStatusName" HeaderText="签订类型" /><asp:BoundColumn DataField="Number" HeaderText="签订次数" /><asp:TemplateColumn HeaderText="2008年后"><ItemTemplate><%# GetNumAfter2008(Eval("NumAfter2008").ToString()) %></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="SignDate" HeaderText="签订日期" DataFormatString="{0:yyyy-MM-dd}" /><asp:BoundColumn DataField="BeginDate" HeaderText="开始日期" DataFormatString="{0:yyyy-MM-dd}" /><asp:BoundColumn DataField="EndDate" HeaderText="结束日期" DataFormatString="{0:yyyy-MM-dd}" /><asp:BoundColumn DataField="StatusName" HeaderText="状态" /></Columns></asp:DataGrid></div>
</form>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
<script type="text/javascript">DepartmentLookup("txtNewDepartmentName", "hidDepartmentID", false);</script>

</body>
</html>
