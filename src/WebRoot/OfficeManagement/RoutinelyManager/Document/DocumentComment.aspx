<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentComment" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>评论</title>
<style>body { font:13px sans-serif; } .M { padding:4px; } .D { color:#666; font-size:12px; } .R { float:right; } a.BTN { margin-right:6px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<asp:PlaceHolder id="DataHolder" runat="server" />
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:TextBox id="Content" runat="server" TextMode="MultiLine" Rows="4" Columns="70" />
<asp:RequiredFieldValidator id="rfv" runat="server" ControlToValidate="Content" ErrorMessage="请输入评论内容" Display="None" />
<asp:TextBox id="txtAdvice" runat="server" Visible="false" /><br />
<asp:Button id="btnAdd" runat="server" Text="发表评论" />
<input type="button" value="返回" onclick="<%= HttpUtility.HtmlAttributeEncode(URL) %>" />
</form>
</body>
</html>
