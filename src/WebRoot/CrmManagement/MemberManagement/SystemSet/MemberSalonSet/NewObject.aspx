<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.NewObject" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会所</title><style>body { font:13px sans-serif; }</style></head>
<body>
<p><%= SelfOrParentTip %>会所：<span id="ObjectLabel" runat="server"></span></p>
<p>名称 <input type="text" id="sSalonName" runat="server" /> 区号 <input type="text" id="sAreaCode" runat="server" /></p>
<input type="button" value="保存" onclick="save()" /> <input type="button" value="返回" onclick="history.back()" />
<iframe id="work" name="work" style="display:none"></iframe>
<script type="text/javascript">
// 保存：param 为 "sSalonName=..|sAreaCode=.."，由 SaveAction 回答 UpdateSuccess / InsertSuccess / SaveError
function v(id) { return document.getElementById(id).value.replace(/[|=]/g, ''); }
function save() {
    if (!v('sSalonName')) { alert('请填写会所名称'); return; }
    var f = document.createElement('form');
    f.method = 'post'; f.target = 'work';
    f.action = 'SaveAction.aspx?SelfID=<%= Server.UrlEncode(SelfID) %>&ParentID=<%= Server.UrlEncode(ParentID) %>&AncestorID=<%= Server.UrlEncode(AncestorID) %>';
    var h = document.createElement('input'); h.type = 'hidden'; h.name = 'param'; h.value = 'sSalonName=' + v('sSalonName') + '|sAreaCode=' + v('sAreaCode'); f.appendChild(h);
    document.body.appendChild(f); f.submit();
}
function done(id) { parent.tree_fr.location.reload(); location = 'SalonResult.aspx?SelfID=' + id; }
function UpdateSuccess(id, name, parentID) { done(id); }
function InsertSuccess(id, name, parentID) { done(id); }
function SaveError(msg) { alert(msg); }
</script>
</body>
</html>
