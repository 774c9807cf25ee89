<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.SaleReport.TombSalesRankReport" %>
<html>
<head><title>销售排名表</title>
<script type="text/javascript">
function query() {
    var f = document.forms[0];
    location.href = "TombSalesRankReportView.aspx?PrecinctID=" + f.ddlPrecinct.value
        + "&BeginDate=" + encodeURIComponent(document.getElementById("BeginDate").value) + "&EndDate=" + encodeURIComponent(document.getElementById("EndDate").value)
        + "&BlockName=" + encodeURIComponent(f.ddlHouseName.value) + "&PaidStatus=" + document.getElementById("PaidStatus").value
        + "&Department=" + f.Department.value;
}
</script>
</head>
<body>
<form id="form1" runat="server">
项目：<asp:DropDownList ID="ddlPrecinct" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">全部项目</asp:ListItem></asp:DropDownList>
苑：<asp:DropDownList ID="ddlHouseName" runat="server" DataTextField="ResName" DataValueField="ResName" AppendDataBoundItems="true"><asp:ListItem Value="全部苑">全部苑</asp:ListItem></asp:DropDownList>
部门：<select id="Department" runat="server"></select>
缴款状态：<select id="PaidStatus"><option value="">全部</option><option value="1">待审核</option><option value="2">待收款</option><option value="3">已收款</option></select><br />
合同日期：<input id="BeginDate" /> 至 <input id="EndDate" />
<input type="button" id="btnQuery" value="统计" onclick="query()" />
</form>
<script type="text/javascript">
var dep = document.getElementById("Department"); dep.options.add(new Option("全部部门", ""), 0); dep.selectedIndex = 0;
</script>
</body>
</html>
