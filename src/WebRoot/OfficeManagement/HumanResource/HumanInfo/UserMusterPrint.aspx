<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserMusterPrint" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>花名册打印</title>
<style>table { border-collapse:collapse; font-size:12px; } .Table_special3, .Table_special4 { border:1px solid #000; padding:2px; } .printtitle { font-size:18px; font-weight:bold; } .pageend { page-break-after:always; }</style>
</head>
<body>
<asp:Panel id="Panel1" runat="server">
<table cellspacing="0" cellpadding="0" width="100%" border="0">
<tr><td class="printtitle" colspan="20" align="center"><%= title %></td></tr>
<tr><td width="80%">&nbsp;</td><td width="6%">日期</td><td width="14%"><asp:Label id="yearMonth" runat="server" /></td></tr>
</table>
<table class="Table_special" cellspacing="0" cellpadding="0" width="100%" border="0">
<asp:PlaceHolder id="jsPc" runat="server" />
</table>
<table width="100%"><asp:PlaceHolder id="bsPc" runat="server" /></table>
</asp:Panel>
</body>
</html>
