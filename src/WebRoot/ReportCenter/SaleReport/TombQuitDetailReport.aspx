<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.SaleReport.TombQuitDetailReport" %>
<html>
<head><title>退墓明细表</title>
<script type="text/javascript">
function query() {
    var f = document.forms[0], q = "PrecinctID=" + f.ddlPrecinct.value + "&YuanName=" + encodeURIComponent(f.ddlHouseName.value);
    var names = ["BeginQuitDate", "EndQuitDate", "BeginQuitPaidDate", "EndQuitPaidDate", "BeginContractDate", "EndContractDate", "BusinessUserID"];
    for (var i = 0; i < names.length; i++) q += "&" + names[i] + "=" + encodeURIComponent(document.getElementById(names[i]).value);
    location.href = "TombQuitDetailReportView.aspx?" + q;
}
</script>
</head>
<body>
<form id="form1" runat="server">
项目：<asp:DropDownList ID="ddlPrecinct" runat="server" />
苑：<asp:DropDownList ID="ddlHouseName" runat="server" DataTextField="ResName" DataValueField="ResName" AppendDataBoundItems="true"><asp:ListItem Value="全部苑">全部苑</asp:ListItem></asp:DropDownList><br />
退墓日期：<input id="BeginQuitDate" /> 至 <input id="EndQuitDate" value="<%= CurrDate %>" /><br />
退款日期：<input id="BeginQuitPaidDate" /> 至 <input id="EndQuitPaidDate" /><br />
合同日期：<input id="BeginContractDate" /> 至 <input id="EndContractDate" /><br />
业务员ID：<input id="BusinessUserID" />
<input type="button" id="btnQuery" value="统计" onclick="query()" />
</form>
</body>
</html>
