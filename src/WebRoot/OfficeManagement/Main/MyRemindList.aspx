<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.Main.MyRemindList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的日程提醒</title>
<style>body { font:13px sans-serif; margin:2px; } td { padding:2px 4px; } .D { color:#888; margin-left:6px; } .B { font-weight:bold; } .LI span.L { color:#888; margin-right:6px; }</style>
<script type="text/javascript">
function doOpen(id) { }
</script>
</head>
<body>
<form id="Form1" runat="server"><asp:PlaceHolder id="ph" runat="server" /></form>
</body>
</html>
