<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.system.DepartmentRole" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>角色权限</title>
<style>
body { margin:0; }
#treeFrame { position:absolute; left:0; top:0; width:220px; height:100%; border:0; border-right:1px solid #aab; }
#listFrame { position:absolute; left:221px; top:0; width:calc(100% - 221px); height:100%; border:0; }
</style>
<script type="text/javascript">
var departmentID = '<%= HttpUtility.JavaScriptStringEncode(Request.QueryString["departmentid"] ?? "") %>';
// 部门树：点部门列出该部门(含下级)的角色，点根列出全部
function listInfo(id) { departmentID = id; doBack(); }
function checkAll() { departmentID = ''; doBack(); }
// 回到角色列表
function doBack() { document.getElementById('listFrame').src = 'RolesQueryList.aspx?departmentid=' + encodeURIComponent(departmentID); }
</script>
</head>
<body>
<iframe id="treeFrame" name="treeFrame" src="../../script/OfficeManagement/Tree/DepartmentRoleTree.aspx"></iframe>
<iframe id="listFrame" name="listFrame" src="about:blank"></iframe>
<script type="text/javascript">doBack();</script>
</body>
</html>
