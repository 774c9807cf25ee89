<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HomePageOverview" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>首页概况</title>
<style>body { font:13px sans-serif; margin:2px; } .DeskDiv { display:inline-block; margin-right:8px; white-space:nowrap; } .NewsL { white-space:nowrap; } li { list-style:none; }</style>
<script type="text/javascript">function ActionPerform(menuId, name, url) { top.ActionPerform(menuId, name, 'OfficeManagement/' + url); }</script>
</head>
<body>
<form id="Form1" runat="server"><asp:PlaceHolder id="HomeHtml" runat="server" /><asp:PlaceHolder id="KnowHtml" runat="server" /></form>
</body>
</html>
