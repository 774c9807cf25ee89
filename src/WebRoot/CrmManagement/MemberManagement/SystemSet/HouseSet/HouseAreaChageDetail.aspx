<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.HouseAreaChageDetail" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>面积变更明细</title>
<style>body { font:13px sans-serif; }</style>
<script type="text/javascript" src="../../../../script/JsSet.js"></script>
</head>
<body>
<form id="form1" runat="server">
操作日期 <input type="text" id="txtOperatorBeginDate" runat="server" placeholder="yyyy-mm-dd" /> 至 <input type="text" id="txtOperatorEndDate" runat="server" placeholder="yyyy-mm-dd" />
<input type="button" id="btnQuery" runat="server" causesvalidation="false" value="查询" onclick="search()" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var page = WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.HouseAreaChageDetail;
var grid = new Grid('grid', page.Grid, ['序号', '房产', '原收费面积', '收费面积', '原建筑面积', '建筑面积', '原第二收费面积', '第二收费面积', '操作人', '操作时间'], 20);
function val(id) { return document.getElementById(id).value.replace(/[§#]/g, ''); }
function search() {
    grid.load('0#' + (val('txtOperatorBeginDate') ? 'A_OperatorDate_D_>=_' + val('txtOperatorBeginDate') + '§' : '')
        + (val('txtOperatorEndDate') ? 'A_OperatorDate_D_<=_' + val('txtOperatorEndDate') + '§' : ''), 1);
}
search();
</script>
</body>
</html>
