<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.TwoHomeUserInfo" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的信息</title>
<style>body { font:13px sans-serif; margin:4px; } ul { margin:0; padding:0; } li.C2 { list-style:none; padding:2px 0; } .Caption { display:inline-block; width:80px; color:#666; }</style>
</head>
<body>
<form id="form1" runat="server"><ul><%= PageString %></ul></form>
</body>
</html>
