<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.PropertyReport.CashDetailReport" %>
<html>
<head><title>现金汇总表</title>
<script type="text/javascript">
function query() {
    var f = document.forms[0], q = "PrecinctID=" + f.ddlPrecinct.value + "&UserID=<%= UserID %>";
    var names = ["BeginUsedDate", "EndUsedDate", "DealUserID", "ContractId", "CustomerName", "HouseName"];
    for (var i = 0; i < names.length; i++) q += "&" + names[i] + "=" + encodeURIComponent(document.getElementById(names[i]).value);
    q += "&YuanName=" + encodeURIComponent(f.ddlHouseName.value);
    location.href = "CashDetailReportView.aspx?" + q;
}
</script>
</head>
<body>
<form id="form1" runat="server">
项目：<asp:DropDownList ID="ddlPrecinct" runat="server" />
苑：<asp:DropDownList ID="ddlHouseName" runat="server" DataTextField="ResName" DataValueField="ResName" AppendDataBoundItems="true"><asp:ListItem Value="全部苑">全部苑</asp:ListItem></asp:DropDownList><br />
收款日期：<input id="BeginUsedDate" value="<%= CurrDate %>" /> 至 <input id="EndUsedDate" value="<%= CurrDate %>" /><br />
经办人ID：<input id="DealUserID" /> 合同编号：<input id="ContractId" /> 客户姓名：<input id="CustomerName" /> 墓位：<input id="HouseName" />
<input type="button" id="btnQuery" value="统计" onclick="query()" /> 操作人：<%= UserName %>
</form>
</body>
</html>
