<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_TaskRuleEditor" %>
<asp:Image id="Image1" runat="server" Visible="false" />
<table>
<tr><td><asp:Label id="_labRuleType" runat="server" /></td><td><asp:DropDownList id="_cmbRuleType" runat="server" /></td></tr>
<tr><td>帐号</td><td><asp:TextBox id="_edtAccount" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="_labStatus" runat="server" /></td><td><asp:CheckBox id="_chkEnabled" runat="server" /></td></tr>
<tr><td valign="top"><asp:Label id="_labProcessDefine" runat="server" /></td><td>
<asp:RadioButtonList id="_rdoProcessDefineType" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="All" /><asp:ListItem Value="Include" /><asp:ListItem Value="Exclude" /></asp:RadioButtonList>
<asp:Table id="_table1" runat="server" Width="500" /></td></tr>
<tr><td valign="top"><asp:Label id="_labDelegator" runat="server" /></td><td><asp:Table id="_table2" runat="server" Width="500" /></td></tr>
</table>
<asp:Button id="_btnSaveRule" runat="server" CausesValidation="false" />
