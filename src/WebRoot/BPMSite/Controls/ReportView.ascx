<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_ReportView" %>
<asp:TreeView ID="_treeView" runat="server" ShowLines="true">
    <Nodes><asp:TreeNode Text="全部报表" Value="" Selected="true" /></Nodes>
</asp:TreeView>
<asp:Menu ID="_menuReport" runat="server" Orientation="Vertical" />
