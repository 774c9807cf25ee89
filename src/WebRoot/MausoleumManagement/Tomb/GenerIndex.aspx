<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Tomb.GenerIndex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>房产与客户</title>
<style>body { font:13px sans-serif; } #info td { padding:2px 8px; }</style>
</head>
<body>
<form id="form1" runat="server">
<asp:PlaceHolder ID="HeadBox" runat="server" />
房产 <input type="text" id="HouseID" runat="server" readonly="readonly" />
<input type="hidden" id="hidHouseID" runat="server" /><input type="hidden" id="hidCustomerID" runat="server" /><input type="hidden" id="hidCustomerName" runat="server" />
<input type="button" value="选择客户" onclick="window.open('../../PublicInfo/OfficeManagement/ShowSelect/CustomerSelect.aspx', 'CustomerSelect', 'width=640,height=560,scrollbars=yes')" />
</form>
<table id="info" border="1" cellspacing="0"><tr><td>房产</td><td id="HouseName"></td><td>业主</td><td id="CustomerName"></td></tr></table>
<script type="text/javascript">
var G = WebRoot.MausoleumManagement.Tomb.GenerIndex;
function $c(id) { return document.getElementById(id); }
function show() {
    var o = eval(unescape(G.GetHouseInfo(parseInt($c('hidHouseID').value || '0', 10), parseInt($c('hidCustomerID').value || '0', 10)).value));
    if (o.ID == -1) { $c('HouseName').innerHTML = '未找到'; $c('CustomerName').innerHTML = ''; return; }
    $c('hidHouseID').value = o.ID; $c('HouseID').value = o.HouseName; $c('HouseName').innerHTML = o.HouseName;
    $c('hidCustomerID').value = o.CustomerID || ''; $c('hidCustomerName').value = o.CustomerName || ''; $c('CustomerName').innerHTML = o.CustomerName || '';
}
function CustomerSelected(id, name) { $c('hidHouseID').value = ''; $c('hidCustomerID').value = id; show(); }
if ($c('hidHouseID').value != '') show();
</script>
</body>
</html>
