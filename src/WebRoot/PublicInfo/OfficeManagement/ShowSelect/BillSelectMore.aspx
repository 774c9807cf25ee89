<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.BillSelectMore" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择票据</title>
<style>body { font:13px sans-serif; } td { vertical-align:top; padding:3px; } select.l { width:260px; height:260px; }</style>
<script type="text/javascript" src="../../../script/StoreSelect.js"></script>
<script type="text/javascript">
// 按条件列出购入票据的号段；确定时交给打开者的 selectBillBack(号段编号, 号段名称[从..到..])
function search() {
    var r = WebRoot.publicInfo.OfficeManagement.ShowSelect.BillSelectMore.Query($s('BillID').value, $s('b_sBillType_e').value,
        $s('BeginBillNum').value, $s('EndBillNum').value, $s('BeginDate').value, $s('EndDate').value,
        $s('BeginBillDetailName').value, $s('EndBillDetailName').value, $s('BillCode').value);
    if (!r.error) fillList(splitPairs(r.value, '§', '∝'));
}
</script>
</head>
<body>
<form id="Form1" runat="server">
票据类型 <select id="b_sBillType_e" runat="server"></select>
购入编号 <input type="text" id="BillCode" style="width:90px" /> 购入记录号 <asp:TextBox id="BillID" runat="server" Width="50" /><br />
号码 <asp:TextBox id="BeginBillNum" runat="server" Width="70" /> 至 <asp:TextBox id="EndBillNum" runat="server" Width="70" />
购入日期 <input type="date" id="BeginDate" /> 至 <input type="date" id="EndDate" /><br />
号段名称 <asp:TextBox id="BeginBillDetailName" runat="server" Width="90" /> 至 <asp:TextBox id="EndBillDetailName" runat="server" Width="90" />
<input type="button" value="查询" onclick="search()" />
<table><tr>
<td>可选号段<br /><asp:ListBox id="lstAllUser" runat="server" SelectionMode="Multiple" CssClass="l" ondblclick="moveItems('lstAllUser','lstSUser')" /></td>
<td><br /><input type="button" value="&gt;" onclick="moveItems('lstAllUser','lstSUser')" /><br /><input type="button" value="&gt;&gt;" onclick="moveItems('lstAllUser','lstSUser',true)" /><br />
<input type="button" value="&lt;" onclick="moveItems('lstSUser','lstAllUser')" /><br /><input type="button" value="&lt;&lt;" onclick="moveItems('lstSUser','lstAllUser',true)" /></td>
<td>已选号段<br /><asp:ListBox id="lstSUser" runat="server" SelectionMode="Multiple" CssClass="l" ondblclick="moveItems('lstSUser','lstAllUser')" /></td>
</tr></table>
<input type="button" value="确定" onclick="returnSelected('selectBillBack')" /> <input type="button" value="关闭" onclick="window.close()" />
<div style="display:none"><asp:TextBox id="tmpValue" runat="server" /><asp:TextBox id="frmName" runat="server" /><asp:LinkButton id="LinkButtonHidden" runat="server" /></div>
</form>
<script type="text/javascript">search();</script>
</body>
</html>
