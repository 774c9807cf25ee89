<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentReadLog" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>阅读记录</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="Form1" runat="server">
<h4>阅读记录</h4>
<div id="grid"></div>
<input type="button" value="返回" onclick="<%= HttpUtility.HtmlAttributeEncode(URL) %>" />
<script type="text/javascript">
var grid = new Grid('grid', WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentReadLog.Grid, ['序号', '阅读人', '阅读时间'], 20);
grid.load('A_CID_I_=_<%= HttpUtility.JavaScriptStringEncode(CID) %>§A_TableName_S_=_<%= HttpUtility.JavaScriptStringEncode(DataTable) %>§', 1);
</script>
</form>
</body>
</html>
