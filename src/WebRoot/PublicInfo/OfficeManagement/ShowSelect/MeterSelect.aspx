<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.MeterSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择表</title>
<script type="text/javascript">
var ChargeID = '<%= HttpUtility.JavaScriptStringEncode(ChargeID) %>', IsSelectDummyMeter = '<%= HttpUtility.JavaScriptStringEncode(IsSelectDummyMeter) %>';
var HouseID = '<%= HttpUtility.JavaScriptStringEncode(Request.QueryString["HouseID"] ?? "") %>' || '0';
// 房产 HouseID 下的表(IsSelectDummyMeter=1 为虚拟表)，按表号查询；结果 "ID|表号|房产|倍率$…"
function search() {
    var p = WebRoot.publicInfo.OfficeManagement.ShowSelect.MeterSelect, v = document.getElementById('txtMeterID').value;
    var res = IsSelectDummyMeter == '1'
        ? p.QueryDummyMeterList(v ? 'A_DummyMeterID_S_like_' + v + '§' : '', HouseID)
        : p.QueryMeterList(v ? 'A_MeterID_S_like_' + v + '§' : '', HouseID);
    if (res.error) { alert(res.error.Message); return; }
    var list = document.getElementById('lstAllUser'), rows = unescape(res.value);
    list.options.length = 0;
    if (rows == '') return;
    rows = rows.split('$');
    for (var i = 0; i < rows.length; i++) {
        var m = rows[i].split('|');
        list.options.add(new Option(m[1] + '  ' + m[2], rows[i]));
    }
}
// 选定的表交给打开者的 MeterSelected(编号, 表号, 房产, 倍率, 收费项目 ChargeID)
function ok() {
    var list = document.getElementById('lstAllUser');
    if (list.selectedIndex < 0) { alert('请选择表！'); return; }
    var m = list.options[list.selectedIndex].value.split('|');
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.MeterSelected) target.MeterSelected(m[0], m[1], m[2], m[3], ChargeID);
    window.returnValue = m.join('|');
    if (window.opener) window.close();
}
</script>
</head>
<body style="font:13px sans-serif" onload="search()">
<form id="paramForm" runat="server">
<p><asp:Label id="Label1" runat="server" Text="表号：" /><input type="text" id="txtMeterID" size="12" /> <input type="button" value="查询" onclick="search()" /></p>
<asp:ListBox id="lstAllUser" runat="server" Rows="12" Width="320" ondblclick="ok()" />
<div style="display:none"><asp:TextBox id="tmpValue" runat="server" /><asp:TextBox id="frmName" runat="server" /><asp:LinkButton id="LinkButtonHidden" runat="server" /></div>
<p><input type="button" value="确定" onclick="ok()" /> <input type="button" value="关闭" onclick="window.close()" /></p>
</form>
</body>
</html>
