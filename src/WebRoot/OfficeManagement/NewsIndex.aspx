<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.NewsIndex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>新闻中心</title>
<style>
body { font:13px sans-serif; }
.List { display:inline-block; vertical-align:top; width:46%; margin:6px; border:1px solid #bcd; }
.List .T { background:#dde6f0; padding:4px 6px; } .List .M { float:right; } .List .LH { margin:0 6px; }
.List .M a:after { content:'更多'; } .Grid td.D { width:90px; color:#666; } .Grid td.TOP { width:18px; }
</style>
</head>
<body>
<form id="Form1" runat="server"><asp:PlaceHolder id="ph" runat="server" /></form>
<%= outHtml %>
</body>
</html>
