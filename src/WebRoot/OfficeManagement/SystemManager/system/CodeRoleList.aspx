<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.CodeRoleList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>业务编码规则</title>
</head>
<body>
<form id="Form1" runat="server">
编码名称 <asp:TextBox id="TypeName" runat="server" /> <asp:Button id="btnQuery" runat="server" Text="查询" />
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnItemCommand="DataOperate" CellPadding="3">
<PagerStyle Visible="false" />
<Columns>
<asp:TemplateColumn HeaderText="编码名称"><ItemTemplate>
<asp:LinkButton id="lnkCodeType" runat="server" CommandName="open" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "CodeTypeName"))) %>' />
<input type="hidden" id="hidID" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "ID") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="Prefix" HeaderText="前缀" />
<asp:BoundColumn DataField="CodeRoleName" HeaderText="日期规则" />
<asp:BoundColumn DataField="Length" HeaderText="流水号长度" />
<asp:BoundColumn DataField="Postfix" HeaderText="后缀" />
<asp:BoundColumn DataField="BeginNo" HeaderText="下一流水号" />
<asp:BoundColumn DataField="Remark" HeaderText="备注" />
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
