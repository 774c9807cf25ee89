<%@ Control Language="C#" AutoEventWireup="true" Inherits="WebRoot.ExtendControl.ReportViewerControl" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<rsweb:ReportViewer ID="ReportViewer1" runat="server" />
