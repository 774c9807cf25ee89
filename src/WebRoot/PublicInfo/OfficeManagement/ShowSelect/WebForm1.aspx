<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.WebForm1" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择物料</title>
<style>body { font:13px sans-serif; } td { vertical-align:top; padding:3px; } select.l { width:200px; height:280px; } #tree { width:200px; height:360px; overflow:auto; border:1px solid #ccc; }</style>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript" src="../../../script/StoreSelect.js"></script>
<script type="text/javascript">
// 物料分类树点选分类或按编码、名称查询，列出物料(?StoreHouseID= 时只列该仓库的物料及其库存)；
// 确定时交给打开者的 selectMaterialBack(物料编码, 物料名称)
var storeHouseId = (/[?&]StoreHouseID=([^&]*)/i.exec(location.search) || [])[1] || '';
var page = function () { return WebRoot.publicInfo.OfficeManagement.ShowSelect.WebForm1; };
function materials(r) {
    if (r.error) return;
    var pairs = splitPairs(r.value, '&', ':');
    for (var i = 0; i < pairs.length; i++) pairs[i][1] = pairs[i][1].replace(/:/, ' ');
    fillList(pairs);
}
function itemAction(item) { materials(page().GetMaterialNames(item.value, storeHouseId)); }
function search() { materials(page().GetMaterialNamesByMaterial($s('MaterialCode').value, $s('MaterialName').value, storeHouseId)); }
</script>
</head>
<body>
<form id="Form1" runat="server">
<table><tr>
<td><div id="tree"><asp:PlaceHolder id="jsPc" runat="server" /></div></td>
<td colspan="3">编码 <asp:TextBox id="MaterialCode" runat="server" Width="90" /> 名称 <asp:TextBox id="MaterialName" runat="server" Width="120" />
<input type="button" value="查询" onclick="search()" />
<table><tr>
<td>可选物料<br /><asp:ListBox id="lstAllUser" runat="server" SelectionMode="Multiple" CssClass="l" ondblclick="moveItems('lstAllUser','lstSUser')" /></td>
<td><br /><input type="button" value="&gt;" onclick="moveItems('lstAllUser','lstSUser')" /><br /><input type="button" value="&gt;&gt;" onclick="moveItems('lstAllUser','lstSUser',true)" /><br />
<input type="button" value="&lt;" onclick="moveItems('lstSUser','lstAllUser')" /><br /><input type="button" value="&lt;&lt;" onclick="moveItems('lstSUser','lstAllUser',true)" /></td>
<td>已选物料<br /><asp:ListBox id="lstSUser" runat="server" SelectionMode="Multiple" CssClass="l" ondblclick="moveItems('lstSUser','lstAllUser')" /></td>
</tr></table>
<input type="button" value="确定" onclick="returnSelected('selectMaterialBack')" /> <input type="button" value="关闭" onclick="window.close()" />
</td></tr></table>
<div style="display:none">
<asp:Label id="Label5" runat="server" /><asp:DropDownList id="dorr" runat="server" /><asp:Label id="Label2" runat="server" /><asp:TextBox id="UserName" runat="server" />
<asp:Label id="Label3" runat="server" /><asp:DropDownList id="States" runat="server" />
<asp:TextBox id="tmpValue" runat="server" /><asp:TextBox id="frmName" runat="server" /><asp:LinkButton id="LinkButtonHidden" runat="server" />
</div>
</form>
</body>
</html>
