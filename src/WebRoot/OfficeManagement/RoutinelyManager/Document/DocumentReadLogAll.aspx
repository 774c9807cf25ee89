<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentReadLogAll" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>阅读情况</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="Form1" runat="server">
<h4>阅读情况(阅读时间为空的尚未阅读)</h4>
部门 <input type="text" id="depName" readonly="readonly" /><input type="hidden" id="depID" />
<input type="button" value="选择部门" onclick="pickDepartment()" /> <input type="button" value="全部部门" onclick="setDepartment('', '')" />
<div id="grid"></div>
<input type="button" value="返回" onclick="<%= HttpUtility.HtmlAttributeEncode(URL) %>" />
<script type="text/javascript">
var grid = new Grid('grid', WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentReadLogAll.Grid, ['序号', '姓名', '部门', '阅读时间'], 20);
var key = '<%= HttpUtility.JavaScriptStringEncode(CID) %>§<%= HttpUtility.JavaScriptStringEncode(TableName.Replace("_", "###")) %>§';
function setDepartment(id, name) { document.getElementById('depID').value = id.split(',')[0]; document.getElementById('depName').value = name.split(',')[0]; grid.load(key + document.getElementById('depID').value, 1); }
function pickDepartment() {
    window.DepartmentSelected = setDepartment;
    window.open('../../../publicInfo/OfficeManagement/ShowSelect/DepartmentSelect.aspx', 'depSelect', 'width=620,height=460');
}
grid.load(key, 1);
</script>
</form>
</body>
</html>
