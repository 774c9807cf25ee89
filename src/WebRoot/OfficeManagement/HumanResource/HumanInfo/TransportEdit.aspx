<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.TransportEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改转正</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
<script type="text/javascript">function Location(){ var u=(location.search.match(/userid=(\d+)/i)||[])[1]; (parent||window).location="UserInfo.aspx?userid="+u; }</script>
</head>
<body>
<form id="myForm" runat="server">
<asp:Button id="btnSave" runat="server" Text="btnSave" CausesValidation="false" OnClick="btnSave_Click" />
<input type="hidden" id="workDate" runat="server" />
<asp:TextBox id="beginWorkDate" runat="server" />
<asp:CheckBox id="isToContract" runat="server" />
<asp:TextBox id="remark" runat="server" />
<asp:PlaceHolder id="jsPc" runat="server" />
</form>

</body>
</html>
