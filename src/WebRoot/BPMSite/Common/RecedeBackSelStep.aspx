<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_RecedeBackSelStep" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>退回</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<div id="slist"><asp:Table id="_table1" runat="server" /></div>
<asp:Button id="_bs" runat="server" CausesValidation="false" /> <asp:Button id="_bc" runat="server" OnClientClick="history.back();return false;" CausesValidation="false" />
</form>
</body>
</html>
