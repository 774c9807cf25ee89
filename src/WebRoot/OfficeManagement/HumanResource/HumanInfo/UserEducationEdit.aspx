<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserEducationEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>教育经历</title>
<style>body{font-size:12px} table.g{border-collapse:collapse;width:100%} table.g td,table.g th{border:1px solid #bbc;padding:2px} .btn{margin-right:10px}</style>
<script src="../../../script/File.js"></script>
<script src="HumanInfo.js"></script>
</head>
<body>
<form id="myForm" runat="server">
<asp:PlaceHolder id="bsPc" runat="server" />
<div><%= BTN %></div>
<table class="g" id="LessonTable">
<tr><th></th><th>起止日期</th><th>学校名称</th><th>专业</th><th>学历</th><th>学位</th><th>学历证明</th><th>详细描述</th></tr>
<asp:PlaceHolder id="jsPc" runat="server" />
</table>
</form>
</body>
</html>
