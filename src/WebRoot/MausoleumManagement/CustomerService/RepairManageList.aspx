<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.CustomerService.RepairManageList" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>维修</title></head>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
