<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.BPMSite.Print.PrintTombConstruction" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>打印</title>
<style>table{border-collapse:collapse;margin:4px 0} td{padding:2px 6px} @media print{.noprint{display:none}}</style>
<script type="text/javascript" src="Print.js"></script>
</head>
<body onload="PrintRender()">
<form id="form1" runat="server">
<input type="hidden" id="hdnAll" runat="server" />
<input type="hidden" id="hdnSubject" runat="server" />
<input type="hidden" id="hdFPic" runat="server" />
<input type="hidden" id="hdBPic" runat="server" />
<input type="hidden" id="hdFPath" runat="server" />
<input type="hidden" id="hdBPath" runat="server" />
<div id="printArea"></div>
<div class="noprint">模板：<a href="<%= HttpUtility.HtmlAttributeEncode(Template ?? "") %>"><%= HttpUtility.HtmlEncode(Template ?? "") %></a>
<input type="button" value="打印" onclick="window.print()" /></div>
</form>
</body>
</html>
