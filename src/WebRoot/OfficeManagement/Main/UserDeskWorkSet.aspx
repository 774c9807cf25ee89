<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.Main.UserDeskWorkSet" %>
<%@ Register TagPrefix="radT" Namespace="Telerik.WebControls" Assembly="RadTreeView" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>快捷工作设置</title>
<style>body { font:13px sans-serif; } .RadTree ul { list-style:none; padding-left:16px; } #left, #right { display:inline-block; vertical-align:top; margin:6px; } #MenuID { width:220px; }</style>
</head>
<body>
<form id="paramForm" runat="server">
<div id="left"><b>菜单</b><radT:RadTreeView id="Tree" runat="server" /></div>
<div id="right"><input type="button" value="加入 &gt;&gt;" onclick="addChecked()" /><br /><br /><input type="button" value="&lt;&lt; 去掉" onclick="removeSelected()" /></div>
<div id="right2" style="display:inline-block;vertical-align:top;margin:6px"><b>快捷工作</b><br /><select id="MenuID" runat="server" size="14" multiple="true"></select><br />
<input type="button" value="上移" onclick="move(-1)" /> <input type="button" value="下移" onclick="move(1)" /> <input type="button" value="保存" onclick="save()" /></div>
</form>
<script type="text/javascript">
var list = document.getElementById('MenuID');
function addChecked() {
    var boxes = document.querySelectorAll('#Tree input[type=checkbox]:checked');
    for (var i = 0; i < boxes.length; i++) {
        var have = false;
        for (var k = 0; k < list.options.length; k++) if (list.options[k].value == boxes[i].value) have = true;
        if (!have) list.options.add(new Option(boxes[i].getAttribute('data-text'), boxes[i].value));
        boxes[i].checked = false;
    }
}
function removeSelected() { for (var i = list.options.length - 1; i >= 0; i--) if (list.options[i].selected) list.remove(i); }
function move(d) {
    var i = list.selectedIndex, j = i + d;
    if (i < 0 || j < 0 || j >= list.options.length) return;
    var o = list.options[i]; list.remove(i); list.add(o, j); list.selectedIndex = j;
}
function save() {
    var ids = [];
    for (var i = 0; i < list.options.length; i++) ids.push(list.options[i].value);
    var res = WebRoot.OfficeManagement.Main.UserDeskWorkSet.Save(ids.join(','));
    alert(res.error ? res.error.Message : '保存成功！');
}
</script>
</body>
</html>
