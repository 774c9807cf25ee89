<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.WorkFlow.Business2BPMList" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>业务与工作流</title>
<style>body{font:13px sans-serif;margin:4px} table.grid{border-collapse:collapse}</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
</head>
<body>
<form id="Form1" runat="server">
<div id="GridList"></div>
</form>
<script type="text/javascript">
// 业务：直接生效或通过工作流审批(Save)，设置(n)打开业务的流程(BPMList)
var P = WebRoot.BPMSite.WorkFlow.Business2BPMList, grid;
var style = (location.search.match(/StyleID=(\d+)/) || [])[1];
function doStatus(code, status) { var r = eval(unescape(P.Save(code, status).value)); if (r.Code < 0) alert(r.Summary); }
function doEdit(code) { location.href = 'BPMList.aspx?BusinessCode=' + code + (style ? '&StyleID=' + style : ''); }
window.onload = function () {
    grid = new Grid('GridList', P.Grid, ['序号', '类别', '业务号', '业务', '生效方式', '流程']);
    grid.load(style ? 'A_StyleID_I_=_' + style + '§' : '', 1);
};
</script>
</body>
</html>
