<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserListPrint" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>员工简历</title>
<style>body { font:13px sans-serif; } table { border-collapse:collapse; } td.TD2, th { border:1px solid #000; } @media print { .noprint { display:none; } }</style>
</head>
<body>
<form id="Form1" runat="server">
<div class="noprint"><input type="button" value="打印" onclick="window.print()" /></div>
<asp:PlaceHolder id="PrintView" runat="server" />
</form>
</body>
</html>
