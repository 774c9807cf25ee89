<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.InsuranceAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>参保/退保</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<asp:Button id="btnSave" runat="server" Text="btnSave" CausesValidation="false" OnClick="btnSave_Click" />
<asp:Button id="btnBack" runat="server" Text="btnBack" CausesValidation="false" OnClick="btnBack_Click" />
<asp:Label id="insuranceTypeLab" runat="server" Text="insuranceTypeLab" />
<asp:DropDownList id="insuranceType" runat="server" />
<asp:Label id="beginDateLab" runat="server" Text="beginDateLab" />
<asp:DropDownList id="issuranceInfo" runat="server" />
<asp:Label id="endDateLab" runat="server" Text="endDateLab" />
<asp:TextBox id="endDate" runat="server" />
<asp:Label id="moneyLab" runat="server" Text="moneyLab" />
<asp:TextBox id="money" runat="server" />
<asp:Label id="Label1" runat="server" Text="Label1" />
<asp:TextBox id="ChargeDate" runat="server" />
<asp:Label id="remarkLab" runat="server" Text="remarkLab" />
<asp:TextBox id="remark" runat="server" />
</form>

</body>
</html>
