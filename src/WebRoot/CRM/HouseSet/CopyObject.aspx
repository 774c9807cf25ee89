<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CRM.HouseSet.CopyObject" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>复制</title><style>body { font:13px sans-serif; }</style>
<script type="text/javascript">
function copy() {
    var id = document.getElementById('sDestResID').value, name = document.getElementById('sDestResName').value;
    if (!id || !name) { alert('请输入新的编号和名称！'); return; }
    document.getElementById('work').src = 'BatchCopy.aspx?SourceID=<%= HouseID %>&DestResID=' + encodeURIComponent(id) + '&DestResName=' + encodeURIComponent(name);
}
function ExecuteSuccess(path) { alert('复制完成'); if (parent.TreeFrame) parent.TreeFrame.location.reload(); location = 'HouseResult.aspx?HouseID=<%= HouseID %>'; }
function ExecuteError(msg) { alert(msg); }
</script>
</head>
<body>
<form id="Form1" runat="server">
<p>复制 <img src="<%= ImgPath %>" alt="" /> <span id="SourceObjectLabel" runat="server"></span> 及其全部下级</p>
新编号：<input type="text" id="sDestResID" runat="server" /> 新名称：<input type="text" id="sDestResName" runat="server" />
<input type="button" id="btnCopy" value="复制" onclick="copy()" />
<input type="button" value="返回" onclick="history.back()" />
</form>
<iframe id="work" name="work" style="display:none"></iframe>
</body>
</html>
