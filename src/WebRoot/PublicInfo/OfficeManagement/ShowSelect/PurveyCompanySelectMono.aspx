<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.PurveyCompanySelectMono" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择供应商</title>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript">
function listInfo(groupId) { }
// 选定供应商：交给打开者的 CompanySelected(编号, 名称)
function UserSelect(id, name) {
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.CompanySelected) target.CompanySelected(String(id), name);
    window.returnValue = id + '|' + name;
    if (window.opener) window.close();
}
function search() {
    var res = WebRoot.publicInfo.OfficeManagement.ShowSelect.PurveyCompanySelectMono.Query(20, document.getElementById('txtName').value);
    if (res.error) { alert(res.error.Message); return; }
    document.getElementById('result').innerHTML = unescape(res.value);
}
document.addEventListener('click', function (e) {
    var d = e.target;
    if (d.tagName == 'DIV' && d.getAttribute('UserID')) UserSelect(d.getAttribute('UserID'), d.textContent);
});
</script>
</head>
<body style="font:13px sans-serif">
<form id="Form1" runat="server">
<p>名称：<input type="text" id="txtName" /> <input type="button" value="查询" onclick="search()" /></p>
<div id="result" style="cursor:pointer"></div>
<asp:PlaceHolder id="jsPc" runat="server" />
<p><input type="button" value="关闭" onclick="window.close()" /></p>
</form>
</body>
</html>
