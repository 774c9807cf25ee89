<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.SalonResult" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会所操作</title>
<style>body { font:13px sans-serif; } a[disabled] { color:#aaa; pointer-events:none; }</style>
<script type="text/javascript">
var selfID = '<%= SelfID %>', ancestorID = '<%= AncestorID %>';
function go(a, url) { if (!a.hasAttribute('disabled')) location = url; return false; }
function del(a) {
    if (!a.hasAttribute('disabled') && confirm('确定删除该会所及其下级？')) document.getElementById('work').src = 'DeleteObject.aspx?SelfID=' + selfID;
    return false;
}
function DeleteSuccess(count) { parent.tree_fr.location.reload(); location = 'SalonResult.aspx?SelfID=0'; }
function DeleteError(msg) { alert(msg); }
</script>
</head>
<body>
<div><img src="<%= ImgPath %>" alt="" /> <span id="ParentDisplayLabel" runat="server"></span></div>
<a id="LinkAdd" runat="server" disabled="disabled" href="#" onclick="return go(this,'NewObject.aspx?ParentID='+selfID+'&AncestorID='+encodeURIComponent('|0|'))">新建会所</a><br />
<a id="LinkEdit" runat="server" disabled="disabled" href="#" onclick="return go(this,'NewObject.aspx?SelfID='+selfID)">修改</a><br />
<a id="LinkDel" runat="server" disabled="disabled" href="#" onclick="return del(this)">删除</a><br />
<a id="LinkRelation" runat="server" disabled="disabled" href="#" onclick="return go(this,'SalonHouse.aspx?SelfID='+selfID)">关联小区</a><br />
<iframe id="work" name="work" style="display:none"></iframe>
</body>
</html>
