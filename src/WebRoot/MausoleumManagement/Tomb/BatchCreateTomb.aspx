<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Tomb.BatchCreateTomb" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>批量建墓位</title>
<style>body { font:13px sans-serif; } td { padding:3px; }</style>
<script type="text/javascript">
// 按行数、每行墓位数生成导入串：行以 ※ 分隔，结点以 § 分隔，字段以 ∝ 分隔(99 行标记，4 排，5 墓位 14 个字段)
function v(id) { return document.getElementById(id).value; }
function doSave() {
    var area = v('areaName'), rows = parseInt(v('rowCount'), 10), cols = parseInt(v('colCount'), 10);
    if (!area || !(rows > 0) || !(cols > 0)) { alert('请填写墓区名称、排数与每排墓位数。'); return; }
    var all = [];
    for (var r = 1; r <= rows; r++) {
        var nodes = ['99∝' + r, '4∝' + r + '排'];
        for (var c = 1; c <= cols; c++)
            nodes.push(['5', r + '排' + c + '号', '0', '', '', v('graveNum'), v('saleArea') || '0', v('tombPrice') || '0', '1000000000', '', '0', '0', '0', '0'].join('∝'));
        all.push(nodes.join('§'));
    }
    document.getElementById('hdnData').value = all.join('※');
    var r = WebRoot.MausoleumManagement.Tomb.BatchCreateTomb.DoSave(area, '0', all.join('※'));
    document.getElementById('result').innerText = r.error ? r.error.Message : '成功导入 ' + r.value.replace('#', ' 排\n');
}
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:HiddenField id="hdnData" runat="server" /><asp:HiddenField id="hdnTombKind" runat="server" />
<h3>批量建墓位</h3>
<table>
<tr><td>墓区名称</td><td><input id="areaName" type="text" /></td></tr>
<tr><td>排数</td><td><input id="rowCount" type="text" value="1" /></td></tr>
<tr><td>每排墓位数</td><td><input id="colCount" type="text" value="5" /></td></tr>
<tr><td>穴数</td><td><select id="graveNum"><option value="1">单穴</option><option value="2">双穴</option></select></td></tr>
<tr><td>面积</td><td><input id="saleArea" type="text" value="1" /></td></tr>
<tr><td>墓价</td><td><input id="tombPrice" type="text" value="0" /></td></tr>
</table>
<input id="btnSave" type="button" value="导入" onclick="doSave()" />
<pre id="result"></pre>
</form>
</body>
</html>
