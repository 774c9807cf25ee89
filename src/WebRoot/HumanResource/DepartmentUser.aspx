<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.HumanResource.DepartmentUser" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>部门人员</title>
</head>
<body>
</body>
</html>
