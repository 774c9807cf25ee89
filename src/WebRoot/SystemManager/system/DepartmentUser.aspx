<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.system.DepartmentUser" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>操作员管理</title>
<style>html, body { margin:0; height:100%; } iframe { border:0; height:100%; float:left; }</style>
<script type="text/javascript">
// 部门树点击部门时调用：右侧列出该部门的操作员
function listInfo(id) { frames['main'].location = location.href.replace(/[^/]*$/, '') + 'UserQueryList.aspx?departmentid=' + (id || ''); }
</script>
</head>
<body>
<iframe name="left" src="../../script/OfficeManagement/Tree/DepartmentUserTree.aspx" style="width:22%; border-right:1px solid #aab;"></iframe>
<iframe name="main" src="UserQueryList.aspx" style="width:77%;"></iframe>
</body>
</html>
