<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Tomb.HouseStatusHistory" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓位状态变更记录</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; }</style>
</head>
<body>
<form id="FlowListFrom" runat="server">
经办日期 <input type="text" id="beginDate" runat="server" size="10" /> 至 <input type="text" id="endDate" runat="server" size="10" />
<input type="button" id="btnSearch" runat="server" value="查询" onclick="search()" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var H = WebRoot.MausoleumManagement.Tomb.HouseStatusHistory, houseId = '<%= HouseID %>';
var grid = new Grid('grid', H.Grid, ['序号', '墓位', '事项', '事项日期', '原状态', '新状态', '备注', '经办人', '经办日期'], 20);
function search() {
    var c = houseId != '' ? 'A_HouseID_I_=_' + houseId + '§' : '';
    c += 'A_OpDate_D_>=_' + document.getElementById('beginDate').value + '§A_OpDate_D_<=_' + document.getElementById('endDate').value + '§';
    grid.load(c, 1);
}
search();
</script>
</body>
</html>
