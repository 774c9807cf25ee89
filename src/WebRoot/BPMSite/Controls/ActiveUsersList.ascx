<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_ActiveUsersList" %>
<div><asp:Label id="_labCaption1" runat="server" /></div>
<asp:Table id="_table" runat="server" CssClass="List" />
