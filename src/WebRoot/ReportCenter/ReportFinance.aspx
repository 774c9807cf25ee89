<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.ReportCenter.ReportFinance" %>
<html>
<head><title>报表</title></head>
<body>
<form id="form1" runat="server">
<ul id="reports"></ul>
</form>
<script type="text/javascript">
webroot.ReportCenter.ReportFinance.GetSalesReport(function (res) {
    var rows = eval(res.value), html = "";
    for (var i = 0; i < rows.length; i++)
        html += "<li><a href=\"" + rows[i].URL + "\">" + rows[i].MenuName + "</a></li>";
    document.getElementById("reports").innerHTML = html;
});
</script>
</body>
</html>
