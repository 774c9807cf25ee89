<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.WorkFlow.Common_Leave" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Assembly="BPM" Namespace="XFormDesigner.Framework.Web.UI" TagPrefix="xf" %>

<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>外出</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">

<asp:Panel id="_pnlLeave" runat="server" Visible="false">
<h4><asp:Label id="_labCaption" runat="server" Text="外出" /></h4>
<table>
<tr><td>帐号</td><td><asp:Label id="_labAccount" runat="server" /></td></tr>
<tr><td><asp:Label id="_labPeriod" runat="server" /></td><td><asp:CheckBox id="_chkPeriod" runat="server" /></td></tr>
<tr><td><asp:Label id="_labFrom" runat="server" /></td><td><xf:XDateTimePicker id="_txtFrom" runat="server" /><asp:RequiredFieldValidator id="_txtFrom_v1" runat="server" ControlToValidate="_txtFrom" Text="*" /></td></tr>
<tr><td><asp:Label id="_labTo" runat="server" /></td><td><xf:XDateTimePicker id="_txtTo" runat="server" /><asp:RequiredFieldValidator id="_txtTo_v1" runat="server" ControlToValidate="_txtTo" Text="*" /></td></tr>
</table>
<p><asp:Label id="_labLeaveSpec" runat="server" /></p>
<asp:Button id="_btnOK" runat="server" Text="外出" OnClick="_btnOK_Click" CausesValidation="false" />
</asp:Panel>
<asp:Panel id="_pnlLeaveCfm" runat="server" Visible="false">
<h4><asp:Label id="_labCfmCaption" runat="server" Text="已设为外出" /></h4>
<p><asp:Label id="_labCfmMsg" runat="server" /></p>
<asp:Button id="_btnExit" runat="server" Text="返回" OnClientClick="location.href=location.pathname;return false;" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
