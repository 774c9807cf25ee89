<%@ Page Language="C#" AutoEventWireup="true" Inherits="XMLService_ClickToProcess" %>
<form id="form1" runat="server"></form>
