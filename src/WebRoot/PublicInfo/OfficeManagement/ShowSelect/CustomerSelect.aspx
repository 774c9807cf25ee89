<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.CustomerSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择客户</title>
<style>#HouseList td { cursor:pointer; }</style>
<script type="text/javascript">
var CustomerPage = function () { return WebRoot.publicInfo.OfficeManagement.ShowSelect.CustomerSelect; };
function $c(id) { return document.getElementById(id); }
// 按客户编号、名称查询(前 10 个)，结果 "ID§客户编号§名称ζ…"
function search() {
    var res = CustomerPage().queryajax($c('txtCustomerID').value, $c('txtCustomerName').value, '', '<%= HttpUtility.JavaScriptStringEncode(RequestCustomerType) %>');
    if (res.error) { alert(res.error.Message); return; }
    var list = $c('lstAllUser'), rows = unescape(res.value);
    list.options.length = 0;
    $c('houses').innerHTML = '';
    if (rows == '') return;
    rows = rows.split('ζ');
    for (var i = 0; i < rows.length; i++) {
        var v = rows[i].split('§');
        var o = new Option(v[1] + ' ' + v[2], v[0]);
        o.setAttribute('data-name', v[2]);
        list.options.add(o);
    }
}
// 选中客户时列出其租房、购房
function showHouse() {
    var o = $c('lstAllUser').options[$c('lstAllUser').selectedIndex];
    if (!o) return;
    var res = CustomerPage().showHouse(o.value);
    $c('houses').innerHTML = res.error ? res.error.Message : unescape(res.value);
}
// 选定客户(及其一处房产)：交给打开者的 CustomerSelected(编号, 名称, 房产编号, 房产名称)
function pick(roomId, houseName) {
    var o = $c('lstAllUser').options[$c('lstAllUser').selectedIndex];
    if (!o) { alert('请选择客户！'); return; }
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.CustomerSelected) target.CustomerSelected(o.value, o.getAttribute('data-name'), roomId || '', houseName || '');
    window.returnValue = o.value + '|' + o.getAttribute('data-name') + '|' + (roomId || '') + '|' + (houseName || '');
    if (window.opener) window.close();
}
var House = {
    Select: function (roomId) {
        var cells = document.querySelectorAll('#houses td[onclick]'), name = '';
        for (var i = 0; i < cells.length; i++) if (cells[i].getAttribute('onclick') == 'House.Select(' + roomId + ')') name = cells[i].textContent;
        pick(String(roomId), name);
    }
};
</script>
</head>
<body style="font:13px sans-serif">
<form id="paramForm" runat="server">
<p>客户编号：<input type="text" id="txtCustomerID" size="10" /> 名称：<input type="text" id="txtCustomerName" size="10" />
<input type="button" value="查询" onclick="search()" /></p>
<table><tr>
<td valign="top"><asp:ListBox id="lstAllUser" runat="server" Rows="12" Width="200" onchange="showHouse()" ondblclick="pick()" /></td>
<td valign="top" id="houses" width="260"></td>
</tr></table>
<p><input type="button" value="确定" onclick="pick()" /> <input type="button" value="关闭" onclick="window.close()" /></p>
</form>
</body>
</html>
