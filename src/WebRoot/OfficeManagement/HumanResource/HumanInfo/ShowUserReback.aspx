<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.ShowUserReback" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>复职</title></head>
<body style="margin:0">
<iframe name="main" src="UserReback.aspx?userid=<%= ViewState["userID"] %>" style="width:100%;height:95vh;border:0"></iframe>
</body>
</html>
