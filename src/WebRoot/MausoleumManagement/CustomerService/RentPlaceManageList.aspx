<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.CustomerService.RentPlaceManageList" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>租用场地</title></head>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
