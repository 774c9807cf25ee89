<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.ContractAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>新增合同</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<div><asp:Button id="btnSave" runat="server" Text="保存" CausesValidation="false" OnClick="btnSave_Click" /></div>
<div><asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" OnClick="btnBack_Click" /></div>
<div>签订类型 <asp:DropDownList id="SignStatus" runat="server" /></div>
<div><asp:Label id="contractCodeLab" runat="server" Text="合同编号" /></div>
<div><asp:TextBox id="contractCode" runat="server" /></div>
<div><table id="Tab" runat="server"><tr><td></td></tr></table></div>
<div>签订次数 <asp:TextBox id="Number" runat="server" /></div>
<div>2008年后签订次数 <asp:TextBox id="NumAfter2008" runat="server" /></div>
<div><asp:Label id="contractTypeLab" runat="server" Text="合同类型" /></div>
<div><asp:DropDownList id="contractType" runat="server" /></div>
<div><asp:Label id="contractTimeTypeLab" runat="server" Text="是否固定期限" /></div>
<div><asp:DropDownList id="contractTimeType" runat="server" /></div>
<div><asp:Label id="isAgreementLab" runat="server" Text="是否签岗位协议" /></div>
<div><asp:DropDownList id="isAgreement" runat="server" /></div>
<div><asp:Label id="probationDateLab" runat="server" Text="试用开始日期" /></div>
<div><asp:TextBox id="probationDate" runat="server" /></div>
<div><asp:Label id="signDateLab" runat="server" Text="签订日期" /></div>
<div><asp:TextBox id="signDate" runat="server" /></div>
<div><asp:Label id="beginDateLab" runat="server" Text="开始日期" /></div>
<div><asp:TextBox id="beginDate" runat="server" /></div>
<div><table><tr id="endtr0" runat="server"><td></td></tr></table></div>
<div><asp:Label id="endDateLab" runat="server" Text="结束日期" /></div>
<div><asp:TextBox id="endDate" runat="server" /></div>
<div><table><tr id="endtr1" runat="server"><td></td></tr></table></div>
<input type="hidden" id="FileID" runat="server" />
<input type="hidden" id="FileName" runat="server" />
<div><asp:Label id="remarkLab" runat="server" Text="备注" /></div>
<div><asp:TextBox id="remark" runat="server" /></div>
</form>

</body>
</html>
