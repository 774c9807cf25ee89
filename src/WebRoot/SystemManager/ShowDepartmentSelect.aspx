<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.ShowDepartmentSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择部门</title>
<style>html, body { margin:0; height:100%; } iframe { border:0; width:100%; height:100%; }</style>
<script type="text/javascript">
// 选择部门的窗口：框架中为部门勾选树(查询串原样转给它)，选定后交给打开者
function DepartmentSelected(ids, names, fullNames) {
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.DepartmentSelected) target.DepartmentSelected(ids, names, fullNames);
    window.returnValue = ids + '|' + names;
    if (window.opener) window.close();
}
document.write('<iframe name="select" src="../publicInfo/OfficeManagement/ShowSelect/DepartmentTreeCheckbox.aspx' + location.search + '"></iframe>');
</script>
</head>
<body>
</body>
</html>
