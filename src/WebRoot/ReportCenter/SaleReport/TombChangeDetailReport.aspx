<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.SaleReport.TombChangeDetailReport" %>
<html>
<head><title>换墓明细表</title>
<script type="text/javascript">
function query() {
    var f = document.forms[0], q = "PrecinctID=" + f.ddlPrecinct.value + "&YuanName=" + encodeURIComponent(f.ddlHouseName.value);
    var names = ["BeginChangeDate", "EndChangeDate", "BeginContractDate", "EndContractDate", "BusinessUserID"];
    for (var i = 0; i < names.length; i++) q += "&" + names[i] + "=" + encodeURIComponent(document.getElementById(names[i]).value);
    location.href = "TombChangeDetailReportView.aspx?" + q;
}
</script>
</head>
<body>
<form id="form1" runat="server">
项目：<asp:DropDownList ID="ddlPrecinct" runat="server" />
苑：<asp:DropDownList ID="ddlHouseName" runat="server" DataTextField="ResName" DataValueField="ResName" AppendDataBoundItems="true"><asp:ListItem Value="全部苑">全部苑</asp:ListItem></asp:DropDownList><br />
换墓日期：<input id="BeginChangeDate" /> 至 <input id="EndChangeDate" value="<%= CurrDate %>" /><br />
合同日期：<input id="BeginContractDate" /> 至 <input id="EndContractDate" /><br />
业务员ID：<input id="BusinessUserID" />
<input type="button" id="btnQuery" value="统计" onclick="query()" />
</form>
</body>
</html>
