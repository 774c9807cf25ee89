<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosing" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>月度结薪</title>
</head>
<body>
<form id="myForm" runat="server">
<p>当前结薪月份：<b id="curMonth"></b> <span id="curRange"></span></p>
<input type="hidden" id="CurID" runat="server" />
<input type="button" id="btnClose" runat="server" value="关账" onclick="doClose()" />
<input type="button" id="btnList" runat="server" value="结薪月份设置" onclick="location='MonthClosingList.aspx'" />
<input type="button" id="Button1" runat="server" value="操作日志" onclick="location='MonthClosingLog.aspx'" />
</form>
<script type="text/javascript">
var page = WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosing;
function d(v) { return v ? String(v).substring(0, 10) : ''; }
function load() {
    var m = eval(unescape(page.GetCloseMonth().value));
    document.getElementById('CurID').value = m.ID || '';
    document.getElementById('curMonth').innerHTML = m.CurCloseMonth == '0' ? '没有未关账的月份' : m.CurCloseMonth;
    document.getElementById('curRange').innerHTML = m.ID ? d(m.BeginDate) + ' 至 ' + d(m.EndDate) : '';
    document.getElementById('btnClose').disabled = !m.ID;
}
function doClose() {
    var id = document.getElementById('CurID').value;
    if (!id || !confirm('关账后本月的人事变动不能再记入，确定关账？')) return;
    var r = eval(unescape(page.Closing('ID\u221d' + id + '\u00a7').value))[0];
    alert(r.Summary);
    load();
}
load();
</script>
</body>
</html>
