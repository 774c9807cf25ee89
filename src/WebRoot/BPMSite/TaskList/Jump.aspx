<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskList_Jump" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>跳转</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
<script type="text/javascript">
// 从勾选的待处理步骤跳到勾选的环节
function Jump_Submit() {
    var from = [], to = [], a = document.querySelectorAll('#from input:checked'), b = document.querySelectorAll('#to input:checked');
    for (var i = 0; i < a.length; i++) from.push(a[i].id);
    for (var i = 0; i < b.length; i++) to.push(b[i].id);
    if (from.length == 0 || to.length == 0) { alert('请选择步骤与要跳到的环节'); return; }
    location.href = 'JumpToSub.aspx?tid=' + encodeURIComponent(new URLSearchParams(location.search).get('tid')) + '&fids=' + from.join(',') + '&tsns=' + to.join(',');
}
</script>
</head>
<body>
<form id="form1" runat="server">
<h4>从</h4><div id="from"><asp:Table id="_table1" runat="server" /></div>
<h4>跳到</h4><div id="to"><asp:Table id="_table2" runat="server" /></div>
<input type="button" value="跳转" onclick="Jump_Submit()" /> <input type="button" value="返回表单" onclick="history.back()" />
</form>
</body>
</html>
