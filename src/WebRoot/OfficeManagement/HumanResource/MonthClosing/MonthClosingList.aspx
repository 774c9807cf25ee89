<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosingList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>结薪月份设置</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
</head>
<body>
<form id="myForm" runat="server">
起始月份 <input type="text" id="BeginMonth" runat="server" size="8" /> 首期开始日期 <input type="text" id="BeginDate" runat="server" size="10" />
截止月份 <input type="text" id="EndDate" runat="server" size="8" /> 每月结薪日(0 为月末) <input type="text" id="Number" runat="server" size="3" />
<input type="button" id="btnAdd" runat="server" value="增加" onclick="doAdd()" />
<input type="button" id="btnDel" runat="server" value="删除所选" onclick="doDel(selected())" />
<input type="button" id="btnSearch" runat="server" value="刷新" onclick="grid.load('', 1)" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="location='MonthClosing.aspx'" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var page = WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosingList;
var grid = new Grid('grid', page.Grid, ['选择', '序号', '结薪月份', '开始日期', '结束日期', '状态', '关账人', '关账时间', '操作'], 20);
var _Page = { ockDel: function () { } };
function $v(id) { return document.getElementById(id).value.replace(/[§∝]/g, ''); }
function selected() {
    var c = document.getElementsByName('CID'), ids = [];
    for (var i = 0; i < c.length; i++) if (c[i].checked) ids.push(c[i].value);
    return ids.join(',');
}
function answer(res) { var r = eval(unescape(res.value)); alert(r.Summary); grid.load('', 1); last(); }
function doAdd() {
    answer(page.Add('BeginMonth\u221d' + $v('BeginMonth') + '\u00a7EndMonth\u221d' + $v('EndDate') + '\u00a7BeginDate\u221d' + $v('BeginDate') + '\u00a7CloseDay\u221d' + $v('Number') + '\u00a7'));
}
function doDel(ids) { if (ids && confirm('确定删除？')) answer(page.Del(String(ids))); }
// 下一个可增加的月份与上一期的结薪日
function last() {
    var l = eval(page.GetLastClose().value);
    document.getElementById('BeginMonth').value = l.LastMonth;
    document.getElementById('Number').value = l.CloseDay;
}
last();
grid.load('', 1);
</script>
</body>
</html>
