<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_GetBack" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>外出</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<h4><asp:Label id="_labCaption" runat="server" /></h4>
<p><asp:Label id="_labMsg" runat="server" /></p>
<asp:Button id="_btnGetBack" runat="server" OnClick="_btnGetBack_Click" CausesValidation="false" />
</form>
</body>
</html>
