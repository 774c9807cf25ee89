<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.Main.Calendar" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>日程</title>
<style>body { font:13px sans-serif; margin:2px; } td { padding:2px 4px; } .D { color:#888; margin-left:6px; } .B { font-weight:bold; } .LI span.L { color:#888; margin-right:6px; }</style>
<script type="text/javascript">
function doOpen(id) { }
</script>
</head>
<body>
<div><a href="Calendar.aspx?Date=<%= LastDate %>&amp;A=<%= Action %>">前一天</a> <b><%= sDate %></b> <a href="Calendar.aspx?Date=<%= NextDate %>&amp;A=<%= Action %>">后一天</a></div><%= outHtml %>
</body>
</html>
