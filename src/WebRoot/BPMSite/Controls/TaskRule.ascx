<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_TaskRule" %>
<asp:Image id="Image13" runat="server" Visible="false" /><asp:Image id="Image1" runat="server" Visible="false" />
<div><asp:Label id="_labCaption1" runat="server" /></div>
<asp:Table id="_table" runat="server" CssClass="List" />
