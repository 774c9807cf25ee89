<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.PrecinctInfoView" %>
<%@ Register Src="~/ExtendControl/ReportViewerControl.ascx" TagName="ReportViewerControl" TagPrefix="uc" %>
<html>
<head><title>小区档案</title></head>
<body>
<form id="form1" runat="server">
<uc:ReportViewerControl ID="ReportViewerControl1" runat="server" ReportPath="CrmManagement/MemberManagement/SystemSet/HouseSet/PrecinctInfo.rdlc" />
</form>
</body>
</html>
