<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.SalonHouse" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会所关联小区</title><style>body { font:13px sans-serif; }</style></head>
<body>
<p>会所：<span id="ObjectLabel" runat="server"></span></p>
<p><asp:PlaceHolder id="PrecinctsHolder" runat="server" /></p>
<input type="button" value="保存" onclick="save()" /> <input type="button" value="返回" onclick="location = 'SalonResult.aspx?SelfID=<%= SelfID %>'" />
<iframe id="work" name="work" style="display:none"></iframe>
<script type="text/javascript">
// 勾选的小区交给 OperateSalonHouseRelation(Relations 为 "编号|编号")
function save() {
    var ids = [], c = document.getElementsByName('precincts');
    for (var i = 0; i < c.length; i++) if (c[i].checked) ids.push(c[i].id.substring(2));
    document.getElementById('work').src = 'OperateSalonHouseRelation.aspx?SalonID=<%= SelfID %>&Relations=' + ids.join('|');
}
function ExecuteSuccess() { alert('保存成功'); }
function ExecuteError(msg) { alert(msg); }
</script>
</body>
</html>
