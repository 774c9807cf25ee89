<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MainUI.Main" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>主界面</title>
<style>
body { margin:0; font:13px sans-serif; }
#top { height:32px; line-height:32px; padding:0 10px; background:#dde6f0; }
#top a { float:right; margin-left:12px; }
#menu { position:absolute; top:32px; left:0; bottom:0; width:210px; overflow:auto; border-right:1px solid #aab; }
#menu ul { padding-left:16px; }
#notice { width:60%; margin-left:30px; vertical-align:middle; } #noticeList { margin:0; padding:0; } #noticeList li { display:inline; margin-right:30px; }
#main_fr { position:absolute; top:32px; left:211px; right:0; bottom:0; width:calc(100% - 211px); height:calc(100% - 32px); border:0; }
</style>
</head>
<body>
<div id="top"><a id="logout" href="<%= IPATH %>/SessionEnd.aspx?Action=UnLogin" target="_top">退出</a>当前用户：<span id="userName"><%= UserName %></span>
<marquee id="notice" scrollamount="3"><ul id="noticeList"></ul></marquee></div>
<div id="menu"><%= MenuHtml %></div>
<iframe id="main_fr" name="main_fr" src="<%= HomePage %>"></iframe>
<script type="text/javascript">
// 各页打开菜单的页面：top.ActionPerform(菜单编号, 名称, 相对网站根的地址)
function ActionPerform(menuId, name, url) { document.getElementById('main_fr').src = '<%= IPATH %>/' + url.replace(/^\//, ''); }
// 滚动公告：点击在内容框架中打开
var ScrollNotice = { ShowNotice: function (id) { document.getElementById('main_fr').src = '<%= IPATH %>/OfficeManagement/Main/ViewNews.aspx?id=' + id; } };
var req = new XMLHttpRequest();
req.open('GET', '<%= IPATH %>/SystemManagement/Message/ScrollNotice.aspx');
req.onload = function () { if (req.status == 200) document.getElementById('noticeList').innerHTML = req.responseText; };
req.send();
</script>
</body>
</html>
