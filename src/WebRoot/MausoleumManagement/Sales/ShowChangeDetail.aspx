<%@ Page Language="C#" AutoEventWireup="true" Inherits="Webroot.MausoleumManagement.Sales.ShowChangeDetail" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>合同变更明细</title>
<style>body { font:13px sans-serif; margin:10px; }</style>
</head>
<body>
<form id="form1" runat="server"><div id="box"></div><input type="button" value="关闭" onclick="window.close()" /></form>
<script type="text/javascript">
window.onload = function () {
    var id = (/[?&]ID=(\d+)/.exec(location.search) || [])[1];
    var r = Webroot.MausoleumManagement.Sales.ShowChangeDetail.GetChangeDetail(id);
    if (r.error) { document.getElementById('box').innerHTML = r.error.Message; return; }
    document.getElementById('box').innerHTML = '<div>合同编号：' + r.value.ContractID + '　变更人：' + r.value.ChangeName + '　变更日期：' + r.value.ChangeDate + '</div><div>' + r.value.ChangeSummary + '</div>';
};
</script>
</body>
</html>
