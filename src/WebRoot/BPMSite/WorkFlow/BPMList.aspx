<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.WorkFlow.BPMList" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>业务的工作流</title>
<style>body{font:13px sans-serif;margin:4px} table.grid{border-collapse:collapse}</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
</head>
<body>
<form id="Form1" runat="server">
流程 <input id="BPMName" size="30" /> <a href="javascript:pickBPM()">选择</a>
<input type="button" id="btnAdd" runat="server" value="添加" onclick="doAdd()" causesvalidation="false" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="doBack()" causesvalidation="false" />
<div id="GridList"></div>
</form>
<script type="text/javascript">
// 业务(BusinessCode)可选的流程：添加(流程名或从全部流程中选择)、删除
var P = WebRoot.BPMSite.WorkFlow.BPMList, grid;
var code = (location.search.match(/BusinessCode=(\d+)/) || [])[1] || '0', style = (location.search.match(/StyleID=(\d+)/) || [])[1];
function result(res) { var r = eval(unescape(res.value)); if (r.Code != 0) alert(r.Summary); grid.load(null, 1); }
function doAdd() { result(P.Add(parseInt(code, 10), document.getElementById('BPMName').value)); }
function doDel(id) { if (confirm('删除该流程？')) result(P.Del(id)); }
function doBack() { location.href = 'Business2BPMList.aspx' + (style ? '?StyleID=' + style : ''); }
function pickBPM() { window.open('PostRequestAll.aspx?select=1', 'pick', 'width=400,height=500'); }
function setBPMName(name) { document.getElementById('BPMName').value = name; }
window.onload = function () {
    grid = new Grid('GridList', P.Grid, ['序号', '业务', '流程', '设置时间', '操作']);
    grid.load('A_BusinessCode_I_=_' + code + '§', 1);
};
</script>
</body>
</html>
