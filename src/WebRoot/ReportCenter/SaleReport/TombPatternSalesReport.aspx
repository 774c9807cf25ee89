<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.ReportCenter.SaleReport.TombPatternSalesReport" %>
<html>
<head><title>墓型销售统计表</title>
<script type="text/javascript">
function query() {
    var f = document.forms[0];
    location.href = "TombPatternSalesReportView.aspx?PrecinctID=" + f.ddlPrecinct.value
        + "&BeginDate=" + encodeURIComponent(f.BeginDate.value) + "&EndDate=" + encodeURIComponent(f.EndDate.value)
        + "&YuanName=" + encodeURIComponent(f.ddlHouseName.value) + "&IsArt=" + f.ddlIsArt.value;
}
</script>
</head>
<body>
<form id="form1" runat="server">
项目：<asp:DropDownList ID="ddlPrecinct" runat="server" />
苑：<asp:DropDownList ID="ddlHouseName" runat="server" DataTextField="ResName" DataValueField="ResName" AppendDataBoundItems="true"><asp:ListItem Value="全部苑">全部苑</asp:ListItem></asp:DropDownList>
墓类：<asp:DropDownList ID="ddlIsArt" runat="server"><asp:ListItem Value="0">规格墓</asp:ListItem><asp:ListItem Value="1">艺术墓</asp:ListItem></asp:DropDownList>
合同日期：<asp:TextBox ID="BeginDate" runat="server" /> 至 <asp:TextBox ID="EndDate" runat="server" />
<input type="button" id="btnQuery" value="统计" onclick="query()" />
</form>
</body>
</html>
