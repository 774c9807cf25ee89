<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.ReportCenter.SaleReport.TombMonthaAalysisReport" %>
<html>
<head><title>墓月度分析表</title></head>
<body>
<form id="form1" runat="server">
项目：<asp:DropDownList ID="ddlPrecinct" runat="server" />
苑区：<asp:DropDownList ID="ddlHouseName" runat="server" />
月份：<input id="BeginDate" /> 至 <input id="EndDate" />
<input type="button" id="btnQuery" value="查询" onclick="query()" />
<table id="result" border="1"></table>
</form>
<script type="text/javascript">
function query() {
    webroot.ReportCenter.SaleReport.TombMonthaAalysisReport.Search(parseInt(document.getElementById("ddlPrecinct").value),
        parseInt(document.getElementById("ddlHouseName").value), document.getElementById("BeginDate").value,
        document.getElementById("EndDate").value, function (res) {
            var rows = res.value ? eval(res.value) : [], html = "<tr><th>月份</th><th>项目</th><th>苑区</th><th>签约数</th><th>成交金额</th><th>已收金额</th></tr>";
            for (var i = 0; i < rows.length; i++)
                html += "<tr><td>" + rows[i].Month + "</td><td>" + rows[i].PrecinctName + "</td><td>" + rows[i].BlockName + "</td><td>"
                    + rows[i].SaleCount + "</td><td>" + rows[i].SaleSum + "</td><td>" + rows[i].PaidSum + "</td></tr>";
            document.getElementById("result").innerHTML = html;
        });
}
</script>
</body>
</html>
