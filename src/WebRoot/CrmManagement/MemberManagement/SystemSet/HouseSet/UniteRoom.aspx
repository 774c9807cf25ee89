<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.UniteRoom" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>合并房间</title>
<style>body { font:13px sans-serif; }</style>
<script type="text/javascript" src="../../../../script/xtree.js"></script>
</head>
<body>
<form id="Form1" runat="server">
<p>把所选房间并入 <span id="ObjectLabel" runat="server"></span>(编号 <%= RoomID %>，收费面积 <%= ChargeArea %>)</p>
<input type="hidden" id="nodesnum1" name="nodesnum1" value="0" />
<table id="rooms"></table>
<input type="button" id="btnSave" runat="server" causesvalidation="false" value="合并" />
<input type="button" value="返回" onclick="back()" />
</form>
<p>从同级房间中选择：</p>
<div id="siblings"></div>
<script type="text/javascript">
var page = WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.UniteRoom, picked = [];
// 同级房间(点选加入)
(function () {
    var x = new XMLHttpRequest();
    x.open('GET', '../HouseSet/QueryChildren.aspx?ParentID=<%= GettedAncestorID.TrimEnd('|').Substring(GettedAncestorID.TrimEnd('|').LastIndexOf('|') + 1) %>', false); x.send(null);
    var doc = new DOMParser().parseFromString(x.responseText.replace(/^\uFEFF/, ''), 'text/xml'), t = doc.getElementsByTagName('tree'), h = [];
    for (var i = 1; i < t.length; i++) if (t[i].getAttribute('id') != '<%= HouseID %>')
        h.push('<label><input type="checkbox" onclick="pick(' + t[i].getAttribute('id') + ', this.checked)" />' + t[i].getAttribute('text') + '</label> ');
    document.getElementById('siblings').innerHTML = h.join('');
})();
function pick(id, on) {
    if (on) picked.push(String(id)); else picked.splice(picked.indexOf(String(id)), 1);
    var res = page.PrintRoom(picked.join(','), '<%= HouseID %>');
    var parts = unescape(res.value).split('#');
    document.getElementById('rooms').innerHTML = parts[0];
    document.getElementById('nodesnum1').value = parts[1] && parts[1].trim() ? parts[1].trim() : '0';
}
function save(ids) { if (parent.TreeFrame) parent.TreeFrame.location.reload(); back(); }
function back() { location = '../../../../CRM/HouseSet/HouseResult.aspx?HouseID=<%= HouseID %>'; }
</script>
<asp:PlaceHolder id="javaHolder" runat="server" />
</body>
</html>
