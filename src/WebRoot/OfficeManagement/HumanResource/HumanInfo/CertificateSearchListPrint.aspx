<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.CertificateSearchListPrint" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>证书打印</title>
</head>
<body>
<asp:PlaceHolder id="ReportWrite" runat="server" />
</body>
</html>
