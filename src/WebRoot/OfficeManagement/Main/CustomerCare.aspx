<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.Main.CustomerCare" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>客户关怀</title>
<style>body { font:13px sans-serif; margin:2px; } td { padding:2px 4px; } .D { color:#888; margin-left:6px; } .B { font-weight:bold; } .LI span.L { color:#888; margin-right:6px; }</style>
<script type="text/javascript">

</script>
</head>
<body>
<form id="Form1" runat="server">生日 <asp:Label id="lblCareType1" runat="server" /> 节日 <asp:Label id="lblCareType2" runat="server" /> 合同周年 <asp:Label id="lblCareType3" runat="server" /> 回访 <asp:Label id="lblCareType4" runat="server" /> 其他 <asp:Label id="lblCareType5" runat="server" /></form>
</body>
</html>
