<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.WorkFlow.GotoNextTask" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>下一个待办</title>
<script type="text/javascript">
// 没有待办或出错时显示原因
function JumpTo(msg) { document.getElementById('msg').innerHTML = msg; }
</script>
</head>
<body style="font:13px sans-serif">
<form id="form1" runat="server"><div id="msg"></div></form>
<script type="text/javascript"><asp:PlaceHolder id="jsHolder" runat="server" /></script>
</body>
</html>
