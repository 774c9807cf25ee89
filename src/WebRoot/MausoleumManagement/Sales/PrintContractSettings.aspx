<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.PrintContractSettings" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>合同配置附件</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
