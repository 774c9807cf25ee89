<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserTrainAssess2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>培训记录</title>
</head>
<body>
<form id="Form1" runat="server">
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnItemCommand="DataOperate" CellPadding="3">
<PagerStyle Visible="false" />
<Columns>
<asp:TemplateColumn HeaderText="培训日期"><ItemTemplate>
<asp:LinkButton id="lnkView" runat="server" CommandName="view" Text='<%# DataBinder.Eval(Container.DataItem, "TrainingDate", "{0:yyyy-MM-dd}") %>' />
<input type="hidden" id="hidID" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "ID") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="DepartmentName" HeaderText="部门" />
<asp:BoundColumn DataField="PostName" HeaderText="岗位" />
<asp:BoundColumn DataField="TrainingCompany" HeaderText="培训单位" />
<asp:BoundColumn DataField="TrainingType" HeaderText="培训方式" />
<asp:BoundColumn DataField="TrainingContent" HeaderText="培训内容" />
<asp:BoundColumn DataField="TrainingResult" HeaderText="培训结果" />
<asp:BoundColumn DataField="IsCertificate" HeaderText="证书" />
<asp:TemplateColumn HeaderText="操作"><ItemTemplate>
<asp:LinkButton id="btnEdit" runat="server" CommandName="view" Text="修改" Visible="false" />
<asp:LinkButton id="btnDelete" runat="server" CommandName="delete" Text="删除" Visible="false" />
</ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
共 <asp:Label id="lblRecNum" runat="server" /> 条，第 <asp:Label id="lblCurrentPage" runat="server" />/<asp:Label id="lblTotalPage" runat="server" /> 页
<asp:LinkButton id="lnkFirst" runat="server" CommandArgument="First" Text="首页" />
<asp:LinkButton id="lnkPrevious" runat="server" CommandArgument="Previous" Text="上一页" />
<asp:LinkButton id="lnkNext" runat="server" CommandArgument="Next" Text="下一页" />
<asp:LinkButton id="lnkLast" runat="server" CommandArgument="Last" Text="末页" />
转到 <asp:DropDownList id="ddlCurrentPage" runat="server" AutoPostBack="true" />
<a href="StudyClass.aspx?userid=<%= HttpUtility.UrlEncode(Request.QueryString["userid"]) %>">在线学习记录</a>
<asp:Button id="btnNewAdd" runat="server" Text="新增" CausesValidation="false" />
<asp:Button id="btnUserInfo" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
