<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserCertificateEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>资格证书</title>
<style>body{font-size:12px} table.g{border-collapse:collapse;width:100%} table.g td,table.g th{border:1px solid #bbc;padding:2px} .btn{margin-right:10px}</style>
<script src="../../../script/File.js"></script>
<script src="HumanInfo.js"></script>
</head>
<body>
<form id="myForm" runat="server">
<asp:PlaceHolder id="bsPc" runat="server" />
<div><%= BTN %></div>
<table class="g" id="LessonTable4">
<tr><th></th><th>证书类型</th><th>证书名称</th><th>等级</th><th>证书编号</th><th>发证日期</th><th>有效期</th><th>证书附件</th><th>培训协议附件</th><th>颁发机构</th><th>备注</th><th>实际报销费用</th><th>培训协议扣费规则</th><th>扣费金额</th><th>服务期限</th></tr>
<asp:PlaceHolder id="jsPc" runat="server" />
</table>
</form>
</body>
</html>
