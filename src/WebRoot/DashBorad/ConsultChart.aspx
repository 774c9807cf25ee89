<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.DashBorad.ConsultChart" %>
<html>
<head><title>咨询统计看板</title>
<script type="text/javascript">
// 期间：填了起止日期用日期，否则用所选的期间标识(d 今日、m 本月、um 上月、3m 近三月、y 本年)；各类咨询数画成横条表
function Draw1() {
    var b = document.getElementById("BeginDate").value, e = document.getElementById("EndDate").value;
    WebRoot.DashBorad.ConsultChart.Draw1(b && e ? "@BeginDate∝" + b + "§@EndDate∝" + e + "§" : document.getElementById("p").value, function (res) {
        var r = res.error ? { ID: -1 } : eval(unescape(res.value)), names = { MWZX: "墓位咨询", JGZX: "价格咨询", FWZX: "服务咨询", QTZX: "其他咨询", ZXCount: "合计" }, html = "";
        for (var k in names) {
            var v = r.ID == -1 ? 0 : parseInt(r[k]) || 0, max = r.ID == -1 ? 1 : Math.max(1, parseInt(r.ZXCount) || 0);
            html += "<tr><td class=\"TdLeft\">" + names[k] + "</td><td><div style=\"height:12px;background:#4a7ebb;width:" + Math.round(300 * v / max) + "px\"></div></td><td>" + v + "</td></tr>";
        }
        document.getElementById("table1").innerHTML = html;
    });
}
</script>
</head>
<body>
<form id="form1" runat="server">
<h3>咨询分类</h3>
期间：<select id="p"><option value="d">今日</option><option value="m" selected="selected">本月</option><option value="um">上月</option><option value="3m">近三月</option><option value="y">本年</option></select> 或 <input id="BeginDate" runat="server" /> 至 <input id="EndDate" runat="server" />
<input type="button" id="btnDraw1" value="统计" onclick="Draw1()" />
<table id="table1" border="1"></table>
</form>
</body>
</html>
