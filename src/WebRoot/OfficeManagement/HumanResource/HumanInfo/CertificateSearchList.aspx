<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.CertificateSearchList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>证书到期查询</title>
</head>
<body>
<form id="Form1" runat="server">
<asp:Label id="userNameLab" runat="server" Text="姓名" /> <asp:TextBox id="UserName" runat="server" Width="80" />
<asp:Label id="titleLab" runat="server" Text="证书编号" /> <asp:TextBox id="CertificateID" runat="server" Width="100" />
<asp:Label id="Label8" runat="server" Text="证书名称" /> <asp:TextBox id="CertificateName" runat="server" Width="100" />
<asp:Label id="flowBeginDateLab" runat="server" Text="有效期" /> <asp:TextBox id="BeginDate" runat="server" Width="90" /> 至 <asp:TextBox id="EndDate" runat="server" Width="90" />
<asp:Label id="departmentIdLab" runat="server" />
<asp:CheckBoxList id="IsStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="-1">已过期</asp:ListItem><asp:ListItem Value="1">未过期</asp:ListItem></asp:CheckBoxList>
<asp:Button id="btnQuery" runat="server" Text="查询" CausesValidation="false" />
<br />打印格式：<asp:Repeater id="MyRepeater" runat="server"><ItemTemplate><label><input type="radio" name="report" onclick="document.getElementById('ReportID').value='<%# DataBinder.Eval(Container.DataItem, "ID") %>'" /><%# DataBinder.Eval(Container.DataItem, "ReportName") %></label> </ItemTemplate></asp:Repeater>
<span style="display:none"><asp:TextBox id="ReportID" runat="server" /></span>
<asp:LinkButton id="printButton" runat="server" Text="打印" />
<asp:PlaceHolder id="jsHolder" runat="server" />
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnItemCommand="DataOperate" CellPadding="3">
<PagerStyle Visible="false" />
<Columns>
<asp:BoundColumn DataField="UserName" HeaderText="姓名" />
<asp:BoundColumn DataField="DepartmentName" HeaderText="部门" />
<asp:BoundColumn DataField="CertificateTypeName" HeaderText="证书类型" />
<asp:BoundColumn DataField="CertificateNameName" HeaderText="证书名称" />
<asp:BoundColumn DataField="CertificateLevelName" HeaderText="证书级别" />
<asp:BoundColumn DataField="CertificateNo" HeaderText="证书编号" />
<asp:BoundColumn DataField="ValidDate" HeaderText="有效期至" DataFormatString="{0:yyyy-MM-dd}" />
<asp:BoundColumn DataField="isBorrowedName" HeaderText="借用" />
</Columns>
</asp:DataGrid>
共 <asp:Label id="lblRecNum" runat="server" /> 条，第 <asp:Label id="lblCurrentPage" runat="server" />/<asp:Label id="lblTotalPage" runat="server" /> 页
<asp:LinkButton id="lnkFirst" runat="server" CommandArgument="First" Text="首页" />
<asp:LinkButton id="lnkPrevious" runat="server" CommandArgument="Previous" Text="上一页" />
<asp:LinkButton id="lnkNext" runat="server" CommandArgument="Next" Text="下一页" />
<asp:LinkButton id="lnkLast" runat="server" CommandArgument="Last" Text="末页" />
转到 <asp:DropDownList id="ddlCurrentPage" runat="server" AutoPostBack="true" />
</form>
</body>
</html>
