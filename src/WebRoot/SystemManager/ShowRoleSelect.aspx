<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.ShowRoleSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择角色</title>
<style>body { margin:0; } iframe { border:0; width:100%; height:100vh; }</style>
</head>
<body>
<iframe src="../PublicInfo/OfficeManagement/ShowSelect/RoleSelect.aspx<%= HttpUtility.HtmlAttributeEncode(Request.Url.Query) %>"></iframe>
</body>
</html>
