<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.Transport" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>转正</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<script type="text/javascript" src="../MonthClosing/CloseMonth.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
<script type="text/javascript">function Location(){ var u=(location.search.match(/userid=(\d+)/i)||[])[1]; (parent||window).location="UserInfo.aspx?userid="+u; }</script>
</head>
<body>
<form id="myForm" runat="server">
<div><asp:Button id="btnSave" runat="server" Text="保存" CausesValidation="false" OnClick="btnSave_Click" OnClientClick="return CloseMonth(['beginWorkDate'], true)" /></div>
<input type="hidden" id="workDate" runat="server" />
<div>转正日期 <asp:TextBox id="beginWorkDate" runat="server" /></div>
<div>原薪资级别 <asp:DropDownList id="perLevel" runat="server" /></div>
<div>转正后薪资级别 <asp:DropDownList id="nowLevel" runat="server" /></div>
<div>需签合同 <asp:CheckBox id="isToContract" runat="server" /></div>
<div>备注 <asp:TextBox id="remark" runat="server" /></div>
<div><asp:PlaceHolder id="jsPc" runat="server" /></div>
</form>

</body>
</html>
