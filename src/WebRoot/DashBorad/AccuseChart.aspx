<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.DashBorad.AccuseChart" %>
<html>
<head><title>投诉统计看板</title>
<script type="text/javascript">
function $(id) { return document.getElementById(id); }
// 期间：填了起止日期用日期，否则用所选的期间标识(d 今日、m 本月、um 上月、3m 近三月、y 本年)
function cond(n) {
    var b = $("BeginDate" + n).value, e = $("EndDate" + n).value;
    return b && e ? "@BeginDate∝" + b + "§@EndDate∝" + e + "§" : $("p" + n).value;
}
// 图表数据(<set name|label value color link/>)画成横条表
function drawSets(xml, id) {
    var sets = new DOMParser().parseFromString("<r>" + xml + "</r>", "text/xml").getElementsByTagName("set"), max = 1, html = "";
    for (var i = 0; i < sets.length; i++) max = Math.max(max, parseFloat(sets[i].getAttribute("value")) || 0);
    for (var i = 0; i < sets.length; i++) {
        var s = sets[i], v = parseFloat(s.getAttribute("value")) || 0, link = s.getAttribute("link");
        html += "<tr><td>" + (s.getAttribute("name") || s.getAttribute("label")) + "</td><td><div style=\"height:12px;background:#"
            + (s.getAttribute("color") || "4a7ebb") + ";width:" + Math.round(300 * v / max) + "px\"></div></td><td>"
            + (link ? "<a href=\"" + link.replace(/"/g, "&quot;") + "\">" + v + "</a>" : v) + "</td></tr>";
    }
    $(id).innerHTML = "<table>" + html + "</table>";
}
// 一行统计值(({列:值})) 按 names 的列与名称列出
function drawRow(text, names, id) {
    var r = eval(text), html = "";
    for (var k in names) html += "<tr><td class=\"TdLeft\">" + names[k] + "</td><td>" + (r.ID == -1 ? "" : r[k]) + "</td></tr>";
    $(id).innerHTML = html;
}
function answer(res) { return res.error ? "" : unescape(res.value); }
function Draw1() {
    WebRoot.DashBorad.AccuseChart.Draw1(cond(""), function (res) {
        var parts = answer(res).split("※");
        drawSets(parts[0], "chart1");
        $("table1").innerHTML = parts[1] || "";
        $("chart1_1").innerHTML = "";
    });
}
function Draw1_1(id, condition) {
    WebRoot.DashBorad.AccuseChart.Draw1_1(id, condition, function (res) { drawSets(answer(res), "chart1_1"); });
}
function Draw1_2(id, condition) { Draw1_1(id, condition); }
function ShowComplaintListByServicesTypeID(b, e, id, name) {
    window.open("../MausoleumManagement/CustomerService/ComplainManageList.aspx?BeginDate=" + b + "&EndDate=" + e + "&ServicesTypeID=" + id + "&ServiceTypeName=" + encodeURIComponent(name));
}
function ShowComplaintList(b, e, level) {
    window.open("../MausoleumManagement/CustomerService/ComplainManageList.aspx?BeginDate=" + b + "&EndDate=" + e + "&Upgrade=" + level);
}
function Draw2() {
    WebRoot.DashBorad.AccuseChart.Draw2(cond("2"), function (res) {
        drawRow(answer(res), { WXFee_GSCD: "维修费用-公司承担", WXFee_SGDWCD: "维修费用-施工单位承担", WXFee_KHZXCD: "维修费用-客户自行承担",
            WXFee_XJ: "维修费用小计", PCFee_GSCD_XJ: "赔偿费用-公司承担", PCFee_SGDWCD_XJ: "赔偿费用-施工单位承担", HJ: "合计" }, "table2");
    });
}
function Draw3() {
    var b = $("BeginDate3").value, e = $("EndDate3").value;
    WebRoot.DashBorad.AccuseChart.Draw3(b && e ? b + "~" + e : $("p3").value, function (res) {
        var parts = answer(res).split("§");
        drawSets(parts[0], "chart3");
        $("table3").innerHTML = parts[1] || "";
    });
}
function Draw5() {
    var b = $("BeginDate5").value, e = $("EndDate5").value;
    WebRoot.DashBorad.AccuseChart.Draw5(cond("5"), function (res) {
        drawRow(answer(res), { ComplaintCount: "投诉数", FinishedCount: "已完成", AvgDays: "平均处理天数" }, "table5");
    });
    WebRoot.DashBorad.AccuseChart.Draw4(b && e ? "@BeginDate∝" + b + "§@EndDate∝" + e + "§" : "", function (res) {
        drawRow(answer(res), { TotalCount: "投诉数", FinishedCount: "已完成", UnfinishedCount: "未完成", CompleteRate: "完成率(%)" }, "table4");
    });
}
</script>
</head>
<body>
<form id="form1" runat="server">
<h3>投诉服务类型</h3>
期间：<select id="p"><option value="d">今日</option><option value="m" selected="selected">本月</option><option value="um">上月</option><option value="3m">近三月</option><option value="y">本年</option></select> 或 <input id="BeginDate" runat="server" /> 至 <input id="EndDate" runat="server" />
<input type="button" id="btnDraw1" value="统计" onclick="Draw1()" />
<div id="chart1"></div><div id="chart1_1"></div><table id="table1" border="1"></table>
<h3>投诉升级</h3>
期间：<select id="p3"><option value="d">今日</option><option value="m" selected="selected">本月</option><option value="um">上月</option><option value="3m">近三月</option><option value="y">本年</option></select> 或 <input id="BeginDate3" runat="server" /> 至 <input id="EndDate3" runat="server" />
<input type="button" id="btnDraw3" value="统计" onclick="Draw3()" />
<div id="chart3"></div><table id="table3" border="1"></table>
<h3>投诉费用</h3>
期间：<select id="p2"><option value="d">今日</option><option value="m" selected="selected">本月</option><option value="um">上月</option><option value="3m">近三月</option><option value="y">本年</option></select> 或 <input id="BeginDate2" runat="server" /> 至 <input id="EndDate2" runat="server" />
<input type="button" id="btnDraw2" value="统计" onclick="Draw2()" />
<table id="table2" border="1"></table>
<h3>处理时效与完成情况</h3>
期间：<select id="p5"><option value="d">今日</option><option value="m" selected="selected">本月</option><option value="um">上月</option><option value="3m">近三月</option><option value="y">本年</option></select> 或 <input id="BeginDate5" runat="server" /> 至 <input id="EndDate5" runat="server" />
<input type="button" id="btnDraw5" value="统计" onclick="Draw5()" />
<table id="table5" border="1"></table><table id="table4" border="1"></table>
</form>
</body>
</html>
