<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_SendToSelStep" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>选择步骤</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server"><div id="slist"><asp:Table id="_table1" runat="server" /></div></form>
</body>
</html>
