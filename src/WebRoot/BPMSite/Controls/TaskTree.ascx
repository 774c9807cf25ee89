<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_TaskTree" %>
<asp:TreeView id="_treeView" runat="server" />
