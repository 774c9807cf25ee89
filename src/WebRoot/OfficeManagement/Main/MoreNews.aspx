<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.Main.MoreNews" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>信息查询</title>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="Form1" runat="server">
<asp:Label id="Label1" runat="server" Text="标题" /> <asp:TextBox id="publishTitle" runat="server" />
来源 <asp:TextBox id="FromBy" runat="server" Width="100" />
<asp:Label id="Label2" runat="server" Text="生效日期" /> <asp:TextBox id="txtStartDate" runat="server" Width="90" />
<asp:Label id="Label4" runat="server" Text="至" /> <asp:TextBox id="txtEndDate" runat="server" Width="90" />
<asp:Label id="Label6" runat="server" Text="范围" />
<asp:DropDownList id="pRange" runat="server"><asp:ListItem Value="0">全部</asp:ListItem><asp:ListItem Value="2">内部发布</asp:ListItem><asp:ListItem Value="3">外部发布</asp:ListItem></asp:DropDownList>
<asp:Label id="Label8" runat="server" Text="栏目" /> <asp:DropDownList id="resourceKind" runat="server" />
<asp:Button id="Button1" runat="server" Text="查询" />
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnItemCommand="DataOperate" CellPadding="3" Width="100%">
<PagerStyle Visible="false" />
<Columns>
<asp:TemplateColumn HeaderText="标题"><ItemTemplate>
<asp:LinkButton id="lnkTitle" runat="server" CommandName="Title" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "Title"))) %>' />
<input type="hidden" id="hidID" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "ID") %>' />
<input type="hidden" id="hidTypeID" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "TypeID") %>' />
<input type="hidden" id="hidFromBy" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "FromBy") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="KindName" HeaderText="栏目" />
<asp:BoundColumn DataField="FromBy" HeaderText="来源" />
<asp:BoundColumn DataField="PublicDate" HeaderText="发布日期" DataFormatString="{0:yyyy-MM-dd}" />
</Columns>
</asp:DataGrid>
共 <asp:Label id="lblRecNum" runat="server" /> 条，第 <asp:Label id="lblCurrentPage" runat="server" />/<asp:Label id="lblTotalPage" runat="server" /> 页
<asp:LinkButton id="lnkFirst" runat="server" CommandArgument="First" Text="首页" />
<asp:LinkButton id="lnkPrevious" runat="server" CommandArgument="Previous" Text="上一页" />
<asp:LinkButton id="lnkNext" runat="server" CommandArgument="Next" Text="下一页" />
<asp:LinkButton id="lnkLast" runat="server" CommandArgument="Last" Text="末页" />
转到 <asp:DropDownList id="ddlCurrentPage" runat="server" AutoPostBack="true" />
<asp:PlaceHolder id="jsPc" runat="server" />
</form>
</body>
</html>
