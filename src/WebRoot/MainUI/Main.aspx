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
#main_fr { position:absolute; top:32px; left:211px; right:0; bottom:0; width:calc(100% - 211px); height:calc(100% - 32px); border:0; }
</style>
</head>
<body>
<div id="top"><a id="logout" href="<%= IPATH %>/SessionEnd.aspx?Action=UnLogin" target="_top">退出</a>当前用户：<span id="userName"><%= UserName %></span></div>
<div id="menu"><%= MenuHtml %></div>
<iframe id="main_fr" name="main_fr" src="about:blank"></iframe>
</body>
</html>
