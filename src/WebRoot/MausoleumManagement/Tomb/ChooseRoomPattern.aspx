<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Tomb.ChooseRoomPattern" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择墓型</title>
<style>body { font:13px sans-serif; } td { padding:3px; }</style>
<script type="text/javascript">
// 勾选的墓型交给打开者的 choosePattern([{id, name}])
function doSelect() {
    var c = document.querySelectorAll('input[name=ck]:checked'), list = [];
    for (var i = 0; i < c.length; i++) list.push({ id: c[i].value, name: c[i].parentNode.parentNode.cells[3].innerText });
    var t = window.opener || (parent != window ? parent : null);
    if (t && t.choosePattern) t.choosePattern(list);
    if (window.opener) window.close();
}
</script>
</head>
<body>
<form id="myForm" runat="server">
<table><tr><th></th><th>序号</th><th>所属区域</th><th>墓型</th><th>价格区间</th></tr><%= HtmlRoomPattern %></table>
<input id="btnSelect" runat="server" type="button" value="确定选择" onclick="doSelect()" causesvalidation="false" />
</form>
</body>
</html>
