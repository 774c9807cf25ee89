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
<div><asp:Button id="btnSave" runat="server" Text="保存" CausesValidation="false" OnClick="btnSave_Click" /></div>
<div><asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" OnClick="btnBack_Click" /></div>
<div><asp:Label id="insuranceTypeLab" runat="server" Text="保险类型" /></div>
<div><asp:DropDownList id="insuranceType" runat="server" /></div>
<div><asp:Label id="beginDateLab" runat="server" Text="开始日期" /></div>
<div>参保/退保 <asp:DropDownList id="issuranceInfo" runat="server" /></div>
<div><asp:Label id="endDateLab" runat="server" Text="结束日期" /></div>
<div><asp:TextBox id="endDate" runat="server" /></div>
<div><asp:Label id="moneyLab" runat="server" Text="金额" /></div>
<div><asp:TextBox id="money" runat="server" /></div>
<div><asp:Label id="Label1" runat="server" Text="" /></div>
<div>费用发生日期 <asp:TextBox id="ChargeDate" runat="server" /></div>
<div><asp:Label id="remarkLab" runat="server" Text="备注" /></div>
<div><asp:TextBox id="remark" runat="server" /></div>
</form>

</body>
</html>
