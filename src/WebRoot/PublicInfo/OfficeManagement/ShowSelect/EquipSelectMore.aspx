<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.EquipSelectMore" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择设备</title>
<style>body { font:13px sans-serif; } td { vertical-align:top; padding:3px; } select { width:170px; height:280px; } #tree { width:180px; height:380px; overflow:auto; border:1px solid #ccc; }</style>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript" src="../../../script/ListSelect.js"></script>
</head>
<body>
<form id="Form1" runat="server">
<table><tr>
<td><div id="tree"><asp:PlaceHolder id="jsPc" runat="server" /></div></td>
<td>
设备名称 <input type="text" id="txtEquipName" style="width:120px" /> <input type="button" value="查询" onclick="query()" />
<table><tr>
<td><asp:Label id="Label9" runat="server" Text="可选设备" /><br /><asp:ListBox id="lstAllUser" runat="server" SelectionMode="Multiple" ondblclick="moveItems('lstAllUser','lstSUser')" /></td>
<td><br /><input type="button" value="&gt;" onclick="moveItems('lstAllUser','lstSUser')" /><br /><input type="button" value="&lt;" onclick="moveItems('lstSUser','lstAllUser')" /></td>
<td><asp:Label id="Label2" runat="server" Text="已选设备" /><br /><asp:ListBox id="lstSUser" runat="server" SelectionMode="Multiple" ondblclick="moveItems('lstSUser','lstAllUser')" /></td>
</tr></table>
<input type="button" value="确定" onclick="selectReturn('EquipSelected')" /> <input type="button" value="关闭" onclick="window.close()" />
</td></tr></table>
<div style="display:none"><asp:TextBox id="tmpValue" runat="server" /><asp:TextBox id="frmName" runat="server" /><asp:LinkButton id="LinkButtonHidden" runat="server" />
<input type="hidden" id="CustomerID" runat="server" /><input type="text" id="CustomerName" runat="server" /></div>
</form>
<script type="text/javascript">
// 点选设备分类列出该类(含下级分类)的设备，也可按设备名称查询；HouseID 非空时只列这些房产的设备
var HouseID = '<%= HttpUtility.JavaScriptStringEncode(HouseID) %>', classId = '';
function itemAction(item) { classId = item.value; query(); }
function query() {
    var name = $l('txtEquipName').value, cond = (name ? 'A_EquipName_S_like_' + name + '§' : '') + (classId ? '@' + classId : '');
    var r = WebRoot.publicInfo.OfficeManagement.ShowSelect.EquipSelectMore.GridList(cond, HouseID), items = [];
    var rows = r.error ? [] : new DOMParser().parseFromString(unescape(r.value), 'text/xml').getElementsByTagName('Item');
    for (var i = 0; i < rows.length; i++)
        items.push([rows[i].getElementsByTagName('ID')[0].textContent, rows[i].getElementsByTagName('EquipName')[0].textContent.trim()]);
    fillList(items);
}
</script>
</body>
</html>
