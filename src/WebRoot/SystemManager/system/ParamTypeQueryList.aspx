<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.system.ParamTypeQueryList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>系统参数</title>
</head>
<body>
<form id="Form1" runat="server">
<asp:Panel id="handlePanel" runat="server"><asp:Label id="handlePanelLabel" runat="server" Text="系统参数" /></asp:Panel>
<asp:Label id="userNameLab" runat="server" Text="所属模块" /> <asp:TextBox id="TypeName" runat="server" />
<asp:Label id="Label3" runat="server" Text="参数名称" /> <asp:TextBox id="ValueName" runat="server" />
<asp:Button id="btnQuery" runat="server" Text="查询" />
<asp:Panel id="infoPanel1" runat="server">
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnItemCommand="DataOperate" CellPadding="3">
<PagerStyle Visible="false" />
<Columns>
<asp:TemplateColumn HeaderText="参数名称"><ItemTemplate>
<asp:LinkButton id="lnkParamType" runat="server" CommandName="paramTypeFlag" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "ParamTypeName"))) %>' />
<input type="hidden" id="hidID" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "ParamTypeID") %>' />
<input type="hidden" id="hidParamTypeID" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "ParamTypeID") %>' />
<input type="hidden" id="hidParamType" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "ParamType") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="ParamTypeID" HeaderText="编号" />
<asp:BoundColumn DataField="ParamInModel" HeaderText="所属模块" />
<asp:TemplateColumn HeaderText="维护"><ItemTemplate><%# Convert.ToString(DataBinder.Eval(Container.DataItem, "ParamType")) == "1" ? "可维护" : "只读" %></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="Remark" HeaderText="说明" />
</Columns>
</asp:DataGrid>
</asp:Panel>
共 <asp:Label id="lblRecNum" runat="server" /> 条，第 <asp:Label id="lblCurrentPage" runat="server" />/<asp:Label id="lblTotalPage" runat="server" /> 页
<asp:LinkButton id="lnkFirst" runat="server" CommandArgument="First" Text="首页" />
<asp:LinkButton id="lnkPrevious" runat="server" CommandArgument="Previous" Text="上一页" />
<asp:LinkButton id="lnkNext" runat="server" CommandArgument="Next" Text="下一页" />
<asp:LinkButton id="lnkLast" runat="server" CommandArgument="Last" Text="末页" />
转到 <asp:DropDownList id="ddlCurrentPage" runat="server" AutoPostBack="true" />
</form>
</body>
</html>
