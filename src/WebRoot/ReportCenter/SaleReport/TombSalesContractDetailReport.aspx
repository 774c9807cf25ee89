<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.SaleReport.TombSalesContractDetailReport" %>
<html>
<head><title>合同明细表</title>
<script type="text/javascript">
function query() {
    var f = document.forms[0], q = "PrecinctID=" + f.ddlPrecinct.value + "&YuanName=" + encodeURIComponent(f.ddlHouseName.value) + "&Department=" + f.Department.value;
    var names = ["BeginContractDate", "EndContractDate", "BeginActualChargeSum", "EndActualChargeSum", "BusinessUserID", "CheckUserId", "PaidStatus", "HasDisRate"];
    for (var i = 0; i < names.length; i++) q += "&" + names[i] + "=" + encodeURIComponent(document.getElementById(names[i]).value);
    location.href = "TombSalesContractDetailReportView.aspx?" + q;
}
</script>
</head>
<body>
<form id="form1" runat="server">
项目：<asp:DropDownList ID="ddlPrecinct" runat="server" />
苑：<asp:DropDownList ID="ddlHouseName" runat="server" DataTextField="ResName" DataValueField="ResName" AppendDataBoundItems="true"><asp:ListItem Value="全部苑">全部苑</asp:ListItem></asp:DropDownList>
部门：<select id="Department" runat="server"></select><br />
合同日期：<input id="BeginContractDate" /> 至 <input id="EndContractDate" value="<%= CurrDate %>" /><br />
成交金额：<input id="BeginActualChargeSum" /> 至 <input id="EndActualChargeSum" /><br />
业务员ID：<input id="BusinessUserID" /> 审核人ID：<input id="CheckUserId" />
收款状态：<select id="PaidStatus"><option value="">全部</option><option value="1">待审核</option><option value="2">待收款</option><option value="3">已收款</option></select>
折扣：<select id="HasDisRate"><option value="">全部</option><option value="1">有折扣</option><option value="0">无折扣</option></select>
<input type="button" id="btnQuery" value="统计" onclick="query()" />
</form>
<script type="text/javascript">
var dep = document.getElementById("Department"); dep.options.add(new Option("全部部门", ""), 0); dep.selectedIndex = 0;
</script>
</body>
</html>
