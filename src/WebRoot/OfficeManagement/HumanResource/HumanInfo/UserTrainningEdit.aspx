<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserTrainningEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>培训经历</title>
<style>body{font-size:12px} table.g{border-collapse:collapse;width:100%} table.g td,table.g th{border:1px solid #bbc;padding:2px} .btn{margin-right:10px}</style>
<script src="../../../script/File.js"></script>
<script src="HumanInfo.js"></script>
</head>
<body>
<form id="myForm" runat="server">
<asp:PlaceHolder id="bsPc" runat="server" />
<div><%= BTN %></div>
<table class="g" id="LessonTable3">
<tr><th></th><th>起止日期</th><th>培训名称</th><th>培训单位</th><th>证书</th><th>备注</th><th>报销金额</th><th>报销人</th><th>报销日期</th><th>报销说明</th></tr>
<asp:PlaceHolder id="jsPc" runat="server" />
</table>
</form>
</body>
</html>
