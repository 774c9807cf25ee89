<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_TaskList" %>
<asp:Image id="Image11" runat="server" Visible="false" /><div>共享任务(<asp:Label id="_label1" runat="server" />)</div>
<asp:Table id="_table1" runat="server" CssClass="TaskList" />
<asp:Image id="Image21" runat="server" Visible="false" /><asp:Image id="Image22" runat="server" Visible="false" /><asp:Image id="Image23" runat="server" Visible="false" />
<asp:Image id="Image24" runat="server" Visible="false" /><asp:Image id="Image25" runat="server" Visible="false" /><asp:Image id="Image26" runat="server" Visible="false" />
<asp:Image id="Image27" runat="server" Visible="false" /><asp:Image id="Image28" runat="server" Visible="false" /><asp:Image id="Image29" runat="server" Visible="false" />
<asp:Image id="Image30" runat="server" Visible="false" />
<div>我的任务(<asp:Label id="_label2" runat="server" />)</div>
<asp:Table id="_table2" runat="server" CssClass="TaskList" />
