<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_LeftMenu1" %>
<div><b><asp:Label id="_labCaption" runat="server" /></b></div>
<asp:Menu id="_mainMenu" runat="server" />
