<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.ParamValueEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>参数值维护</title>
</head>
<body>
<form id="Form1" runat="server">
<asp:Panel id="infoPanel1" runat="server">
<asp:DataGrid id="MyDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnItemCommand="DataOperate" CellPadding="3">
<PagerStyle Visible="false" />
<Columns>
<asp:TemplateColumn HeaderText="名称"><ItemTemplate>
<asp:Label id="lblName" runat="server" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "ParamValueName"))) %>' />
<input type="hidden" id="hidID" runat="server" value='<%# DataBinder.Eval(Container.DataItem, "ID") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="ParamValue" HeaderText="参数值" />
<asp:BoundColumn DataField="OrderID" HeaderText="排序" />
<asp:BoundColumn DataField="PrecinctName" HeaderText="项目" />
<asp:TemplateColumn HeaderText="操作"><ItemTemplate>
<asp:LinkButton id="btnEdit" runat="server" CommandName="selected" Text="修改" CausesValidation="false" />
<asp:LinkButton id="btnDelete" runat="server" CommandName="delete" Text="删除" CausesValidation="false" />
</ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
共 <asp:Label id="lblRecNum" runat="server" /> 条，第 <asp:Label id="lblCurrentPage" runat="server" />/<asp:Label id="lblTotalPage" runat="server" /> 页
<asp:LinkButton id="lnkFirst" runat="server" CommandArgument="First" Text="首页" CausesValidation="false" />
<asp:LinkButton id="lnkPrevious" runat="server" CommandArgument="Previous" Text="上一页" CausesValidation="false" />
<asp:LinkButton id="lnkNext" runat="server" CommandArgument="Next" Text="下一页" CausesValidation="false" />
<asp:LinkButton id="lnkLast" runat="server" CommandArgument="Last" Text="末页" CausesValidation="false" />
转到 <asp:DropDownList id="ddlCurrentPage" runat="server" AutoPostBack="true" CausesValidation="false" />
</asp:Panel>
<asp:Panel id="infoPanel333" runat="server">
<table>
<tr><td>名称</td><td><asp:TextBox id="paramValueName" runat="server" />
    <asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="paramValueName" ErrorMessage="请输入名称" /></td></tr>
<tr><td>参数值</td><td><asp:TextBox id="paramValue" runat="server" />
    <asp:RequiredFieldValidator id="Requiredfieldvalidator2" runat="server" ControlToValidate="paramValue" ErrorMessage="请输入参数值" /></td></tr>
<tr><td><asp:Label id="Label2" runat="server" Text="排序" /></td><td><asp:TextBox id="OrderId" runat="server" />
    <asp:RequiredFieldValidator id="Requiredfieldvalidator3" runat="server" ControlToValidate="OrderId" ErrorMessage="请输入排序" />
    <asp:CompareValidator id="CompareValidator3" runat="server" ControlToValidate="OrderId" Operator="DataTypeCheck" Type="Integer" ErrorMessage="排序必须是整数" />
    <asp:RangeValidator id="RangeValidator1" runat="server" ControlToValidate="OrderId" Type="Integer" MinimumValue="0" MaximumValue="99999" ErrorMessage="排序在 0 到 99999 之间" /></td></tr>
<tr><td><asp:Label id="kindLabel" runat="server" Text="项目" /></td><td><asp:TextBox id="PrecinctName" runat="server" ReadOnly="true" Text="所有项目" /><asp:HiddenField id="PrecinctID" runat="server" Value="0" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="btnSave" runat="server" Text="保存" />
<asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
