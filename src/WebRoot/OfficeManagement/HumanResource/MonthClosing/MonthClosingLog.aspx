<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosingLog" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>结薪操作日志</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
</head>
<body>
<form id="myForm" runat="server">
<input type="button" id="btnBack" runat="server" value="返回" onclick="location='MonthClosing.aspx'" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var grid = new Grid('grid', WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosingLog.Grid, ['序号', '月份', '操作', '内容', '操作人', '时间'], 20);
grid.load('', 1);
</script>
</body>
</html>
