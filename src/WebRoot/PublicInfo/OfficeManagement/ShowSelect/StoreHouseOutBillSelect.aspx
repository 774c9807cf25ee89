<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.StoreHouseOutBillSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择出库单</title>
<script type="text/javascript" src="../../../script/StoreSelect.js"></script>
<script type="text/javascript">
// 确定时把出库单号、出库日期与经办人交给打开者的 selectOutBillBack(单号, 日期, 经办人)
function ok() {
    var l = $s('StoreHouseOutBill');
    if (l.selectedIndex < 0) { alert('请选择出库单！'); return; }
    returnValues('selectOutBillBack', l.options[l.selectedIndex].text, l.value, $s('CheckUserName').value);
}
</script>
</head>
<body style="font:13px sans-serif">
<form id="Form1" runat="server">
<asp:Label id="Label4" runat="server" Text="出库单" /> <asp:DropDownList id="StoreHouseOutBill" runat="server" /><br />
经办人 <asp:TextBox id="CheckUserName" runat="server" /><br />
<input type="button" id="btnOK" runat="server" value="确定" onclick="ok()" /> <input type="button" value="关闭" onclick="window.close()" />
<div style="display:none"><asp:TextBox id="tmpValue" runat="server" /><asp:TextBox id="frmName" runat="server" /><asp:LinkButton id="LinkButtonHidden" runat="server" /></div>
</form>
</body>
</html>
