<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.DepartmentPostSet" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>岗位定员</title>
<style>body { font:13px sans-serif; } .Grid td { border-bottom:1px solid #ccd; padding:2px 4px; } .Head td { background:#dde6f0; }</style>
<script type="text/javascript">
function check_number() { var k = window.event ? window.event.keyCode : 0; return k == 0 || (k >= 48 && k <= 57); }
</script>
</head>
<body>
<form id="Form1" runat="server">
<asp:PlaceHolder id="jsPc" runat="server" />
<asp:DataGrid id="MyDataGrid" runat="server" Visible="false" />
<p><asp:Button id="btnSave" runat="server" Text="保存" />
<asp:Button id="btnDelete" runat="server" Text="删除" Visible="false" /></p>
</form>
</body>
</html>
