<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.PublishQueryList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>信息发布</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>
body { font:13px sans-serif; }
#editFrame { display:none; position:fixed; left:0; top:0; width:100%; height:100%; border:0; background:#fff; }
</style>
</head>
<body>
<form id="Form1" runat="server">
标题 <input type="text" id="qTitle" />
栏目 <select id="qKind"><option value="">全部</option><% foreach (System.Data.DataRow r in new HumanResourceLib.Recruitting.Kind().QueryKind("").Rows) { %><option value="<%= r["KindID"] %>"><%= HttpUtility.HtmlEncode(r["KindName"]) %></option><% } %></select>
生效日期 <input type="text" id="qBegin" size="10" /> 至 <input type="text" id="qEnd" size="10" />
<input type="button" id="btnQuery" runat="server" value="查询" onclick="search()" />
<input type="button" id="btnAdd" runat="server" value="发布信息" onclick="doAdd()" />
<input type="button" id="btnDel" runat="server" value="删除" onclick="doDel()" />
</form>
<div id="grid"></div>
<iframe id="editFrame" name="editFrame"></iframe>
<script type="text/javascript">
var P = WebRoot.OfficeManagement.SystemManager.system.PublishQueryList;
var grid = new Grid('grid', P.Grid, ['', '序号', '置顶', '标题', '栏目', '来源', '生效日期', '发布范围', '操作'], 20);
function val(id) { return document.getElementById(id).value.replace(/[§ζ_]/g, ''); }
function search() {
    var c = '';
    if (val('qTitle')) c += 'A_Title_S_like_' + val('qTitle') + '§';
    if (val('qBegin')) c += 'A_StartDate_D_>=_' + val('qBegin') + '§';
    if (val('qEnd')) c += 'A_StartDate_D_<=_' + val('qEnd') + '§';
    if (val('qKind')) c += 'ζζ' + val('qKind');
    grid.load(c, 1);
}
// 发布页(PublishAdd)在本页的框架中打开：back() 关闭，listInfo(栏目) 按栏目刷新列表
function doAdd() { var f = document.getElementById('editFrame'); f.src = 'PublishAdd.aspx'; f.style.display = 'block'; }
function back() { var f = document.getElementById('editFrame'); f.style.display = 'none'; f.src = 'about:blank'; }
function listInfo(kind) { document.getElementById('qKind').value = kind; search(); }
function doEdit(id) { window.location = 'PublishEdit.aspx?id=' + id; }
function doLog(rid) { window.location = '../../RoutinelyManager/Document/DocumentReadLogAll.aspx?CID=' + rid + '&DataTable=WEB_Resource&Flag=1'; }
function doDel() {
    var ids = [], boxes = document.getElementsByName('CID');
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked && !boxes[i].disabled) ids.push(boxes[i].value);
    if (!ids.length) { alert('请选择要删除的信息！'); return; }
    if (!confirm('你是否确定删除？')) return;
    var res = P.Delete(ids.join(','));
    alert(!res.error && unescape(res.value) == '100' ? '删除成功！' : '删除失败！');
    grid.load(null, 1);
}
search();
</script>
</body>
</html>
