<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserAction" %>
<form id="Form1" runat="server"></form>
