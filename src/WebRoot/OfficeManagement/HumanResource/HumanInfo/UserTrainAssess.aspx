<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserTrainAssess" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>课程考核</title>
</head>
<body>
<form id="Form1" runat="server">
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" CellPadding="3">
<PagerStyle Visible="false" />
<Columns>
<asp:BoundColumn DataField="userName" HeaderText="员工" />
<asp:BoundColumn DataField="lessonName" HeaderText="课程" />
<asp:BoundColumn DataField="Score" HeaderText="成绩" />
<asp:BoundColumn DataField="AssessDate" HeaderText="考核日期" DataFormatString="{0:yyyy-MM-dd}" />
<asp:BoundColumn DataField="Remark" HeaderText="备注" />
</Columns>
</asp:DataGrid>
共 <asp:Label id="lblRecNum" runat="server" /> 条，第 <asp:Label id="lblCurrentPage" runat="server" />/<asp:Label id="lblTotalPage" runat="server" /> 页
<asp:LinkButton id="lnkFirst" runat="server" CommandArgument="First" Text="首页" />
<asp:LinkButton id="lnkPrevious" runat="server" CommandArgument="Previous" Text="上一页" />
<asp:LinkButton id="lnkNext" runat="server" CommandArgument="Next" Text="下一页" />
<asp:LinkButton id="lnkLast" runat="server" CommandArgument="Last" Text="末页" />
转到 <asp:DropDownList id="ddlCurrentPage" runat="server" AutoPostBack="true" />
<a href="StudyClass.aspx?userid=<%= HttpUtility.UrlEncode(Request.QueryString["userid"]) %>">在线学习记录</a>
<asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
