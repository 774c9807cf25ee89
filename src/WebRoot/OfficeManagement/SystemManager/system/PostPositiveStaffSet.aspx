<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.PostPositiveStaffSet" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>岗位转正设置</title>
<style>body { font:13px sans-serif; } td { border-bottom:1px solid #ccd; padding:2px 6px; } .Head td { background:#dde6f0; }</style>
</head>
<body>
<form id="Form1" runat="server">
<p>点击岗位名称设置该岗位试用人员的转正规则。</p>
<table cellspacing="0">
<asp:PlaceHolder id="jsPc" runat="server" />
</table>
<asp:Button id="btnSave" runat="server" Text="保存" Visible="false" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="history.back()" />
</form>
</body>
</html>
