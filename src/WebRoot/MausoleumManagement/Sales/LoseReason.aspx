<%@ Page Language="C#" AutoEventWireup="true" Inherits="Webroot.MausoleumManagement.Sales.LoseReason" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>流失原因</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; } label { margin-right:8px; }</style>
</head>
<body>
<form id="form1" runat="server">
<p>流失原因：<%= loseReasonHtml %></p>
<p>说明 <textarea id="Description" rows="3" cols="50"></textarea></p>
<input type="button" id="btnSave" value="保存" onclick="save()" /> <input type="button" value="返回" onclick="go('NegotiationList.aspx')" />
</form>
<script type="text/javascript">
function checkOne(e) { }
function save() {
    var names = [], b = document.getElementsByName('loseReason');
    for (var i = 0; i < b.length; i++) if (b[i].checked) names.push(document.querySelector('label[for=' + b[i].id + ']').textContent);
    var r = Webroot.MausoleumManagement.Sales.LoseReason.AddNegotiation(qs('ID'), names.join(',') + ($v('Description') ? '；' + $v('Description') : ''));
    if (r.value == '1') { alert('已保存流失原因'); go('NegotiationList.aspx'); } else alert('保存失败');
}
</script>
</body>
</html>
