<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.system.DepartmentTree" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>查找部门</title>
<script type="text/javascript" src="../../script/DepartmentLookup.js"></script>
</head>
<body style="font:13px sans-serif">
<form id="Form1" runat="server">
部门：<input type="text" id="txtDepartmentName" style="width:300px" placeholder="输入名称、简称或编号" /><input type="hidden" id="hidDepartmentID" />
</form>
<script type="text/javascript">DepartmentLookup('txtDepartmentName', 'hidDepartmentID');</script>
</body>
</html>
