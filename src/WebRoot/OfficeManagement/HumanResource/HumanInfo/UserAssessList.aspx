<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserAssessList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>考核结果</title>
</head>
<body>
<form id="Form1" runat="server">
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnItemCommand="DataOperate" CellPadding="3">
<PagerStyle Visible="false" />
<Columns>
<asp:TemplateColumn HeaderText="考核名称"><ItemTemplate>
<asp:LinkButton id="lnkView" runat="server" CommandName="view" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "AssessOfName"))) %>' />
<input type="hidden" id="hidID" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "ID") %>' />
<input type="hidden" id="hidUserName" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "AssessUserName") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="AssessListName" HeaderText="考核表" />
<asp:BoundColumn DataField="Score" HeaderText="得分" />
<asp:BoundColumn DataField="UserName" HeaderText="考核人" />
<asp:BoundColumn DataField="AssessDate" HeaderText="考核日期" DataFormatString="{0:yyyy-MM-dd}" />
</Columns>
</asp:DataGrid>
共 <asp:Label id="lblRecNum" runat="server" /> 条，第 <asp:Label id="lblCurrentPage" runat="server" />/<asp:Label id="lblTotalPage" runat="server" /> 页
<asp:LinkButton id="lnkFirst" runat="server" CommandArgument="First" Text="首页" />
<asp:LinkButton id="lnkPrevious" runat="server" CommandArgument="Previous" Text="上一页" />
<asp:LinkButton id="lnkNext" runat="server" CommandArgument="Next" Text="下一页" />
<asp:LinkButton id="lnkLast" runat="server" CommandArgument="Last" Text="末页" />
<asp:DropDownList id="ddlCurrentPage" runat="server" />
<asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
