<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.ReportCenter.SaleReport.TombCanSaleDetail" %>
<html>
<head><title>可售墓位明细表</title>
<script type="text/javascript">
function query() {
    var f = document.forms[0];
    location.href = "TombCanSaleDetailReportView.aspx?PrecinctID=" + f.ddlPrecinct.value + "&BlockId=" + f.ddlBlockName.value;
}
</script>
</head>
<body>
<form id="form1" runat="server">
项目：<asp:DropDownList ID="ddlPrecinct" runat="server" />
苑：<asp:DropDownList ID="ddlBlockName" runat="server" />
<input type="button" id="btnQuery" value="统计" onclick="query()" />
</form>
</body>
</html>
