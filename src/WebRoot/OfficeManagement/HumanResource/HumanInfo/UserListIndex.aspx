<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserListIndex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>员工档案</title>
<style>html, body { margin:0; height:100%; } iframe { border:0; height:100%; float:left; }</style>
<script type="text/javascript">
// 部门树点击部门时调用：右侧列出该部门(含下级)的员工
function listInfo(id) { if (frames['main'].pickDepartment) frames['main'].pickDepartment(id); }
</script>
</head>
<body>
<iframe name="left" src="../../../script/OfficeManagement/Tree/DepartmentUserTree.aspx" style="width:20%; border-right:1px solid #aab;"></iframe>
<iframe name="main" src="UserList.aspx<%= string.IsNullOrEmpty(Request.Url.Query) ? "?action=Null" : Request.Url.Query %>" style="width:79%;"></iframe>
</body>
</html>
