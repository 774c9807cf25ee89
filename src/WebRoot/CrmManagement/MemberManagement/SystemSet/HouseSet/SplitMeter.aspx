<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.SplitMeter" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>拆分房间的仪表</title>
<style>body { font:13px sans-serif; }</style>
<script type="text/javascript">
function back() { if (parent.TreeFrame) parent.TreeFrame.location.reload(); location = '../../../../CRM/HouseSet/HouseResult.aspx?HouseID=0'; }
</script>
</head>
<body>
<form id="Form1" runat="server">
<p>原房间 <span id="ObjectLabel" runat="server"></span> 的仪表改挂到：</p>
<table><tr><th>序号</th><th>表号</th><th>类别</th><th>新房间</th><th>位置</th></tr>
<asp:PlaceHolder id="MeterHolder" runat="server" />
</table>
<input type="button" id="btnSave" runat="server" causesvalidation="false" value="保存" />
</form>
<asp:PlaceHolder id="jsHolder" runat="server" />
</body>
</html>
