<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.WorkFlow.GotoNextTask" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>下一个待办</title>
</head>
<body>
<form id="form1" runat="server"><p id="msg"></p><p><a href="../TaskList/Default.aspx">我的待办</a></p></form>
<script type="text/javascript">
function JumpTo(msg) { document.getElementById('msg').textContent = msg; }
<asp:PlaceHolder id="jsHolder" runat="server" />
</script>
</body>
</html>
