<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.RoleDeskSet" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>角色桌面</title>
<script type="text/javascript" src="../script/Desk.js"></script>
<style>body { font:13px sans-serif; } ul.col { display:inline-block; vertical-align:top; list-style:none; padding:4px; margin:0; min-height:200px; box-sizing:border-box; }
li.Desk_M { border:1px solid #bcd; margin-bottom:6px; } .HEAD { background:#eef2f7; padding:3px 6px; cursor:move; }</style>
</head>
<body>
<form id="Form1" runat="server">
<div>角色：<b><%= HttpUtility.HtmlEncode(Convert.ToString(ViewState["RoleName"])) %></b>　栏式：
<label><input type="radio" id="Mode_0" runat="server" name="ShowMode" value="0" onclick="setMode(0)" />三栏</label>
<label><input type="radio" id="Mode_1" runat="server" name="ShowMode" value="1" onclick="setMode(1)" />左宽两栏</label>
<label><input type="radio" id="Mode_2" runat="server" name="ShowMode" value="2" onclick="setMode(2)" />右宽两栏</label>
<label><input type="radio" id="Mode_3" runat="server" name="ShowMode" value="3" onclick="setMode(3)" />两栏</label>
<label><input type="radio" id="Mode_4" runat="server" name="ShowMode" value="4" onclick="setMode(4)" />一栏</label>
<input type="button" id="btnSet" runat="server" value="保存布局" onclick="saveLayout()" />
<input type="button" value="模块" onclick="window.location='SystemManager/system/RoleDesk.aspx?ID=' + roleId + '&Open=1'" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="history.back()" /></div>
<ul class="col" id="c0"><asp:PlaceHolder id="Left" runat="server" /></ul><ul class="col" id="c1"><asp:PlaceHolder id="Middle" runat="server" /></ul><ul class="col" id="c2"><asp:PlaceHolder id="Right" runat="server" /></ul>
</form>
<script type="text/javascript">
var R = WebRoot.OfficeManagement.RoleDeskSet, roleId = '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(ViewState["RoleID"])) %>';
var cols = [document.getElementById('c0'), document.getElementById('c1'), document.getElementById('c2')];
var mode = document.querySelector('input[name=ShowMode]:checked');
Desk.place([].slice.call(document.querySelectorAll('li.Desk_M')).map(function (li) { li.setAttribute('Area', li.parentNode.id.substring(1)); return li; }), cols, mode ? mode.value : 0);
Desk.drag(cols, function () { });
function saveLayout() { var res = R.Save(Desk.xml(cols)); alert(res.error ? res.error.Message : '保存成功！'); }
function setMode(m) { var res = R.SetMode(m, roleId); if (res.error) alert(res.error.Message); else Desk.place([].slice.call(document.querySelectorAll('li.Desk_M')), cols, m); }
</script>
</body>
</html>
