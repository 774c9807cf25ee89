<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.Main.ServiceDeal" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>待办工单</title>
<style>body { font:13px sans-serif; margin:2px; } td { padding:2px 4px; } .D { color:#888; margin-left:6px; } .B { font-weight:bold; } .LI span.L { color:#888; margin-right:6px; }</style>
<script type="text/javascript">
function ServiceOpen(url) { window.open(url, 'service', 'width=900,height=650'); }
function fPopUpTransferList(id) { }
function setDeal(n) { document.getElementById('count').textContent = '共 ' + n + ' 件'; }
</script>
</head>
<body>
<table width="100%"><%= getServiceDeal %></table><div id="count"></div>
</body>
</html>
