<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.Tomb.Welcome" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>欢迎</title>
<style>body { margin:0; overflow:hidden; } ul { list-style:none; margin:0; padding:0; } #photos li { float:left; } #hoverbox li, #nav li { display:inline-block; margin:2px; } .highlight { outline:2px solid #c00; }</style>
</head>
<body>
<form id="form1" runat="server">
<div id="screen"><%= PhotoHtml %></div>
<div id="hoverbox"><%= HoverBoxHtml %></div>
<ul id="nav"><%= NavigationHtml %></ul>
</form>
<script type="text/javascript">
// 幻灯：点缩略图或定位链接移到第 n 张，每 5 秒换一张
var n = 0, photos = document.getElementById('photos'), links = document.querySelectorAll('#hoverbox a, #nav a');
function show(i) {
    var count = photos ? photos.children.length : 0; if (!count) return;
    n = (i + count) % count; photos.style.marginLeft = (-1366 * n) + 'px';
    for (var k = 0; k < links.length; k++) links[k].className = links[k].getAttribute('href') == '#' + (n + 1) ? 'highlight' : '';
}
for (var k = 0; k < links.length; k++) links[k].onclick = function () { show(parseInt(this.getAttribute('href').substr(1), 10) - 1); return false; };
setInterval(function () { show(n + 1); }, 5000);
</script>
</body>
</html>
