<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.ChangeLogList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>员工操作日志</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
</head>
<body>
<form id="myForm" runat="server">
<input type="button" id="btnBack" runat="server" value="返回" onclick="location='UserInfo.aspx?userid=' + userId" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var userId = (location.search.match(/[?&]userid=(\d+)/i) || [])[1] || '0';
var grid = new Grid('grid', WebRoot.OfficeManagement.HumanResource.HumanInfo.ChangeLogList.Grid, ['序号', '员工', '操作内容', '操作人', '操作时间'], 20);
grid.load('A_KeyValue_I_=_' + userId + '§', 1);
</script>
</body>
</html>
