<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.DepartmentPost" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>部门设置</title>
<style>html, body { margin:0; height:100%; overflow:hidden; } iframe { position:absolute; top:0; bottom:0; border:0; height:100%; }</style>
<script type="text/javascript">
// 左边部门树，右边部门资料(Action=Post 时为岗位定员)
var post = /[?&]Action=Post/i.test(location.search);
var here = location.pathname.replace(/[^\/]*$/, '');
function listInfo(id) { frames['right'].location = here + 'DepartmentAdd.aspx?departmentid=' + id; }
function itemAction(item) { frames['right'].location = here + 'DepartmentPostSet.aspx?departmentid=' + item.value; }
</script>
</head>
<body>
<script type="text/javascript">
document.write('<iframe name="left" id="left" style="left:0;width:220px;border-right:1px solid #aab" src="'
    + (post ? '../../Tree/DepartmentPostTree.aspx' : '../../tree/departmentTree.aspx') + '"></iframe>');
document.write('<iframe name="right" id="right" style="left:221px;width:calc(100% - 221px)" src="'
    + (post ? 'DepartmentPostSet.aspx' : 'DepartmentAdd.aspx') + '"></iframe>');
</script>
</body>
</html>
