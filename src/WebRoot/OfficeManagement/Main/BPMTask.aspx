<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.Main.BPMTask" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的待办</title>
<style>body { font:13px sans-serif; margin:2px; } td { padding:2px 4px; } .D { color:#888; margin-left:6px; } .B { font-weight:bold; } .LI span.L { color:#888; margin-right:6px; }</style>
<script type="text/javascript">
function ProcessLink_OpenPopupWnd(url, taskId, stepId) { window.open(url + '?tid=' + taskId + '&pid=' + stepId, 'process', 'width=900,height=650'); }
</script>
</head>
<body>
<form id="Form1" runat="server"><table width="100%"><%= MyTask %></table></form>
</body>
</html>
