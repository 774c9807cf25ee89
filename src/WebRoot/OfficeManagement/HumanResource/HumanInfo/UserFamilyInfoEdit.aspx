<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserFamilyInfoEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>家庭信息</title>
<style>body{font-size:12px} table.g{border-collapse:collapse;width:100%} table.g td,table.g th{border:1px solid #bbc;padding:2px} .btn{margin-right:10px}</style>
<script src="../../../script/File.js"></script>
<script src="HumanInfo.js"></script>
</head>
<body>
<form id="myForm" runat="server">
<asp:PlaceHolder id="bsPc" runat="server" />
<div><%= BTN %></div>
<table class="g" id="LessonTable5">
<tr><th></th><th>姓名</th><th>关系</th><th>年龄</th><th>工作单位</th><th>固定电话</th><th>手机</th></tr>
<asp:PlaceHolder id="jsPc" runat="server" />
</table>
</form>
</body>
</html>
