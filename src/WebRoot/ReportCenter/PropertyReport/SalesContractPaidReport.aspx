<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.PropertyReport.SalesContractPaidReport" %>
<html>
<head><title>合同收款统计</title>
<script type="text/javascript">
function query() {
    var f = document.forms[0], q = "ac=<%= ac %>&PrecinctID=" + f.ddlPrecinct.value + "&YuanName=" + encodeURIComponent(f.ddlHouseName.value) + "&Department=" + f.Department.value;
    var names = ["BeginUsedDate", "EndUsedDate", "BeginContractDate", "EndContractDate", "BusinessUserID", "ContractId", "CustomerName", "HouseName"];
    for (var i = 0; i < names.length; i++) q += "&" + names[i] + "=" + encodeURIComponent(document.getElementById(names[i]).value);
    location.href = "SalesContractPaidReportView.aspx?" + q;
}
</script>
</head>
<body>
<form id="form1" runat="server">
项目：<asp:DropDownList ID="ddlPrecinct" runat="server" />
苑：<asp:DropDownList ID="ddlHouseName" runat="server" DataTextField="ResName" DataValueField="ResName" AppendDataBoundItems="true"><asp:ListItem Value="全部苑">全部苑</asp:ListItem></asp:DropDownList>
部门：<select id="Department" runat="server"></select><br />
收款日期：<input id="BeginUsedDate" /> 至 <input id="EndUsedDate" /><br />
合同日期：<input id="BeginContractDate" /> 至 <input id="EndContractDate" value="<%= CurrDate %>" /><br />
业务员ID：<input id="BusinessUserID" /> 合同编号：<input id="ContractId" /> 客户姓名：<input id="CustomerName" /> 墓位：<input id="HouseName" />
<input type="button" id="btnQuery" value="统计" onclick="query()" />
</form>
<script type="text/javascript">
var dep = document.getElementById("Department"); dep.options.add(new Option("全部部门", ""), 0); dep.selectedIndex = 0;
</script>
</body>
</html>
