<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.ContractEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改合同</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<input type="button" id="btnSave" runat="server" value="btnSave" />
<input type="button" id="btnBack" runat="server" value="btnBack" />
<asp:Label id="Label1" runat="server" Text="Label1" />
<asp:DropDownList id="SignStatus" runat="server" />
<asp:Label id="contractCodeLab" runat="server" Text="contractCodeLab" />
<asp:TextBox id="contractCode" runat="server" />
<table id="Tab" runat="server"><tr><td></td></tr></table>
<asp:TextBox id="Number" runat="server" />
<asp:TextBox id="NumAfter2008" runat="server" />
<asp:Label id="contractTypeLab" runat="server" Text="contractTypeLab" />
<asp:DropDownList id="contractType" runat="server" />
<asp:Label id="contractTimeTypeLab" runat="server" Text="contractTimeTypeLab" />
<asp:DropDownList id="contractTimeType" runat="server" />
<asp:Label id="isAgreementLab" runat="server" Text="isAgreementLab" />
<asp:DropDownList id="isAgreement" runat="server" />
<asp:TextBox id="probationDate" runat="server" />
<asp:Label id="signDateLab" runat="server" Text="signDateLab" />
<asp:TextBox id="signDate" runat="server" />
<asp:Label id="beginDateLab" runat="server" Text="beginDateLab" />
<asp:TextBox id="beginDate" runat="server" />
<table><tr id="endtr0" runat="server"><td></td></tr></table>
<asp:Label id="endDateLab" runat="server" Text="endDateLab" />
<asp:TextBox id="endDate" runat="server" />
<table><tr id="endtr1" runat="server"><td></td></tr></table>
<input type="hidden" id="FileID" runat="server" />
<input type="hidden" id="FileName" runat="server" />
<asp:Label id="remarkLab" runat="server" Text="remarkLab" />
<asp:TextBox id="remark" runat="server" />
<asp:DropDownList id="Status" runat="server" />
<asp:TextBox id="BalkDate" runat="server" />
<asp:TextBox id="BalkCause" runat="server" />
<asp:TextBox id="CeaseDate" runat="server" />
</form>

</body>
</html>
