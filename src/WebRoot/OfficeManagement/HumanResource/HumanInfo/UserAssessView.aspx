<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserAssessView" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>考核结果</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td><asp:Label id="Label4" runat="server" Text="考核名称" /></td><td><asp:TextBox id="AssessOfName" runat="server" ReadOnly="true" /></td>
    <td><asp:Label id="Label9" runat="server" Text="被考核人" /></td><td><asp:TextBox id="AssessUserID" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="Label5" runat="server" Text="考核期间" /></td><td><asp:TextBox id="BeginDate" runat="server" ReadOnly="true" /></td>
    <td><asp:Label id="Label1" runat="server" Text="至" /></td><td><asp:TextBox id="EndDate" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="Label7" runat="server" Text="部门" /></td><td><asp:DropDownList id="DepartmentID" runat="server" Enabled="false" /></td>
    <td><asp:Label id="Label11" runat="server" Text="岗位" /></td><td><asp:DropDownList id="PostID" runat="server" Enabled="false" /></td></tr>
<tr><td><asp:Label id="Label2" runat="server" Text="考核人" /></td><td><asp:TextBox id="UserID" runat="server" ReadOnly="true" /></td>
    <td><asp:Label id="Label10" runat="server" Text="考核日期" /></td><td><asp:TextBox id="AssessDate" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="Label3" runat="server" Text="备注" /></td><td colspan="3"><asp:TextBox id="Remark" runat="server" ReadOnly="true" Width="400" /></td></tr>
</table>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>考核项目</th><th>满分</th><th>得分</th><th>说明</th></tr>
<asp:Repeater id="MyRepeater" runat="server"><ItemTemplate><tr><td><%# DataBinder.Eval(Container.DataItem, "ItemName") %></td><td><%# DataBinder.Eval(Container.DataItem, "MaxScore") %></td><td><%# DataBinder.Eval(Container.DataItem, "Score") %></td><td><%# DataBinder.Eval(Container.DataItem, "Remark") %></td></tr></ItemTemplate></asp:Repeater>
</table>
<asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
