<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.CustomerService.BuryManageList" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>落葬</title></head>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
