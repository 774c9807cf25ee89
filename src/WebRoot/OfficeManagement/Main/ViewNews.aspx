<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.Main.ViewNews" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%= htmlTitle %></title>
<script type="text/javascript" src="../../script/File.js"></script>
<style>body { font:14px sans-serif; margin:20px 40px; } h2 { text-align:center; } .Info { text-align:center; color:#666; }</style>
</head>
<body>
<asp:PlaceHolder id="jsFirst" runat="server" />
<h2><asp:Label id="titleLab" runat="server" /></h2>
<div class="Info">发布人：<asp:Label id="Author" runat="server" /> 发布日期：<asp:Label id="DateAndTime" runat="server" /> <%= FromBy %></div>
<hr />
<asp:Label id="contentLab" runat="server" />
<asp:PlaceHolder id="jsPc" runat="server" />
<asp:Panel id="affixLab" runat="server"><asp:Label id="Label9" runat="server" Text="附件：" /></asp:Panel>
<asp:Panel id="affix" runat="server"><%= ViewState["fileID"] != null ? GetAffix : "" %></asp:Panel>
</body>
</html>
