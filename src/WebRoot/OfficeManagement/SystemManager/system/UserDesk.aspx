<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.UserDesk" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的桌面模块</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } #grid a { margin-right:6px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<h4>我的桌面模块(勾选的模块放在桌面上，可调整顺序)</h4>
<div id="grid"></div>
<input type="button" id="btnSave" runat="server" value="保存" onclick="saveAll()" />
<input type="button" value="返回" onclick="history.back()" />
</form>
<script type="text/javascript">
var P = WebRoot.OfficeManagement.SystemManager.system.UserDesk, userId = '<%= HttpUtility.JavaScriptStringEncode(UserID) %>';
var grid = new Grid('grid', P.Grid, ['', '模块', '顺序'], 100);
grid.load('0', 1);
function rows() { return [].slice.call(document.querySelectorAll('#grid tr')).slice(1); }
function up(a) { var tr = a.closest('tr'), p = tr.previousElementSibling; if (p && p.previousElementSibling) tr.parentNode.insertBefore(tr, p); }
function down(a) { var tr = a.closest('tr'), n = tr.nextElementSibling; if (n) tr.parentNode.insertBefore(n, tr); }
function saveAll() {
    var r = rows(), order = 0;
    for (var i = 0; i < r.length; i++) {
        var box = r[i].querySelector('input[name=CID]'), checked = box.checked;
        var res = P.Action(parseInt(userId, 10) || 0, parseInt(box.value, 10), checked ? 1 : 0, checked ? ++order : 0);
        if (res.error) { alert(res.error.Message); return; }
    }
    alert('保存成功！');
    grid.load(null, 1);
}
</script>
</body>
</html>
