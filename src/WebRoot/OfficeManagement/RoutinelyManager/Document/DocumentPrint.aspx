<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentPrint" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%= HttpUtility.HtmlEncode(doc.Title) %></title>
<script type="text/javascript" src="../../../script/File.js"></script>
<style>body { font:14px serif; margin:20px 40px; } h2 { text-align:center; } @media print { .noprint { display:none; } }</style>
</head>
<body>
<form id="Form1" runat="server">
<h2><%= HttpUtility.HtmlEncode(doc.Title) %></h2>
<p>文号：<%= HttpUtility.HtmlEncode(doc.DocCode) %>　发文单位：<%= HttpUtility.HtmlEncode(doc.SendOrg) %>　发件人：<%= HttpUtility.HtmlEncode(doc.SendUserName) %>　发送时间：<%= doc.SendDate %></p>
<p>主送：<%= HttpUtility.HtmlEncode(doc.ChiefRelateUserName) %></p>
<p>抄送：<%= HttpUtility.HtmlEncode(doc.MinorRelateUserName) %></p>
<div><%= doc.Content %></div>
<p>附件：<%= doc.FileLink %></p>
<input type="button" class="noprint" value="打印" onclick="window.print()" />
</form>
</body>
</html>
