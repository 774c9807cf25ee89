<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Sales.PrintFinalArtContract" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>成品艺术墓合同</title>
<style>body { font:14px serif; margin:20px; } td { padding:4px 8px; border-bottom:1px solid #ccc; } @media print { input { display:none; } }</style>
<script type="text/javascript">
// 服务端把合同字段放在 hdnAll("名∝值§")，模板名在 Template；这里按字段列出以便打印
window.onload = function () {
    var items = document.getElementById('hdnAll').value.split('§'), html = [];
    for (var i = 0; i < items.length; i++) {
        var k = items[i].indexOf('∝');
        if (k > 0) html.push('<tr><td>' + items[i].substring(0, k) + '</td><td>' + items[i].substring(k + 1).replace(/</g, '&lt;') + '</td></tr>');
    }
    document.getElementById('fields').innerHTML = html.join('');
};
</script>
</head>
<body>
<form id="form1" runat="server">
<h3>成品艺术墓合同</h3>
<div>模板：<%= Template %>　合同：<%= ID %></div>
<table id="fields" cellspacing="0"></table>
<input type="hidden" id="hdnAll" runat="server" />
<input type="button" value="打印" onclick="window.print()" /> <input type="button" value="关闭" onclick="window.close()" />
</form>
</body>
</html>
