<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.ReminderObligate" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>预留到期提醒</title>
<style>body { font:13px sans-serif; margin:2px; } td.TDR { color:#666; }</style>
<script type="text/javascript">function ViewPreChoose(id) { top.ActionPerform('', '预留到期提醒', 'MausoleumManagement/Sales/PreChooseDetail.aspx?ID=' + id); }</script>
</head>
<body>
<form id="From1" runat="server"><asp:PlaceHolder id="PlaceHolder1" runat="server" /><table width="100%"><asp:PlaceHolder id="jsPc" runat="server" /></table></form>
</body>
</html>
