<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.TrainingClassSelectMono" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择培训班</title>
<style>body { font:13px sans-serif; } td { vertical-align:top; padding:3px; } select { width:180px; height:260px; }</style>
<script type="text/javascript" src="../../../script/ListSelect.js"></script>
</head>
<body>
<form id="Form1" runat="server">
班名 <asp:TextBox id="TrainingClassName" runat="server" Width="120" /> <input type="button" value="查询" onclick="query()" />
<table><tr>
<td>可选培训班<br /><asp:ListBox id="lstAllUser" runat="server" SelectionMode="Multiple" ondblclick="moveItems('lstAllUser','lstSUser',true)" /></td>
<td><br /><input type="button" value="&gt;" onclick="moveItems('lstAllUser','lstSUser',true)" /><br /><input type="button" value="&lt;" onclick="moveItems('lstSUser','lstAllUser')" /></td>
<td>已选培训班<br /><asp:ListBox id="lstSUser" runat="server" SelectionMode="Multiple" ondblclick="moveItems('lstSUser','lstAllUser')" /></td>
</tr></table>
<input type="button" value="确定" onclick="selectReturn('TrainingClassSelected')" /> <input type="button" value="关闭" onclick="window.close()" />
<div style="display:none"><asp:TextBox id="tmpValue" runat="server" /><asp:TextBox id="frmName" runat="server" /><asp:LinkButton id="LinkButtonHidden" runat="server" /></div>
</form>
<script type="text/javascript">
function query() { queryTrainingClass(WebRoot.publicInfo.OfficeManagement.ShowSelect.TrainingClassSelectMono); }
query();
</script>
</body>
</html>
