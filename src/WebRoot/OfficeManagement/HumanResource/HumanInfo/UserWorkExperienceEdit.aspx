<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserWorkExperienceEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>工作经历</title>
<style>body{font-size:12px} table.g{border-collapse:collapse;width:100%} table.g td,table.g th{border:1px solid #bbc;padding:2px} .btn{margin-right:10px}</style>
<script src="../../../script/File.js"></script>
<script src="HumanInfo.js"></script>
</head>
<body>
<form id="myForm" runat="server">
<asp:PlaceHolder id="bsPc" runat="server" />
<div><%= BTN %></div>
<table class="g" id="LessonTable2">
<tr><th></th><th>起止日期</th><th>工作单位</th><th>职位</th><th>工作描述</th><th>离职原因</th></tr>
<asp:PlaceHolder id="jsPc" runat="server" />
</table>
</form>
</body>
</html>
