<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.HumanResource.Assess.AssessListMore" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择考核表</title>
<style>body { font:13px sans-serif; } td { vertical-align:top; padding:3px; } select { width:200px; height:240px; }</style>
<script type="text/javascript" src="../../../../script/ListSelect.js"></script>
</head>
<body>
<form id="Form1" runat="server">
<table><tr>
<td>可选考核表<br /><asp:ListBox id="lstAllUser" runat="server" SelectionMode="Multiple" ondblclick="moveItems('lstAllUser','lstSUser')" /></td>
<td><br /><input type="button" value="&gt;" onclick="moveItems('lstAllUser','lstSUser')" /><br /><input type="button" value="&lt;" onclick="moveItems('lstSUser','lstAllUser')" /></td>
<td>已选考核表<br /><asp:ListBox id="lstSUser" runat="server" SelectionMode="Multiple" ondblclick="moveItems('lstSUser','lstAllUser')" /></td>
</tr></table>
<input type="button" value="确定" onclick="selectReturn('AssessListSelected')" /> <input type="button" value="关闭" onclick="window.close()" />
</form>
</body>
</html>
