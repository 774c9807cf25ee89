<%@ Page Language="C#" AutoEventWireup="true" Inherits="Webroot.MausoleumManagement.Tomb.ShowRoomPattern" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓型</title>
<style>body { font:13px sans-serif; } .piclist ul { list-style:none; padding:0; } .piclist li { display:inline-block; vertical-align:top; width:200px; margin:4px; } .patternbelong { font-weight:bold; } img { max-width:180px; }</style>
</head>
<body>
<form id="form1" runat="server"></form>
<div id="patterns"></div>
<a name="tomblist"></a><div id="tomblist"></div>
<script type="text/javascript">
var m = /[?&]HouseID=([^&]*)/i.exec(location.search);
document.getElementById('patterns').innerHTML = unescape(Webroot.MausoleumManagement.Tomb.ShowRoomPattern.GetPatternList(m ? m[1] : '').value);
// 选中的墓型交给打开者(墓位地图)列出其墓位
function choosePattern(id) { if (window.opener && window.opener.loadTombList) { window.opener.loadTombList(id); window.close(); } }
</script>
</body>
</html>
