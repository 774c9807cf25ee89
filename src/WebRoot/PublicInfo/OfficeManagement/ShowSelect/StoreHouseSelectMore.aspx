<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.StoreHouseSelectMore" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择仓库</title>
<style>body { font:13px sans-serif; } td { vertical-align:top; padding:3px; } select.l { width:170px; height:280px; } #tree { width:200px; height:360px; overflow:auto; border:1px solid #ccc; }</style>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript" src="../../../script/StoreSelect.js"></script>
<script type="text/javascript">
// 点选部门时列出该部门及其直属下级部门的仓库；确定时交给打开者的 selectStoreHouseBack(仓库编号, 仓库名称)
function itemAction(item) {
    var r = WebRoot.publicInfo.OfficeManagement.ShowSelect.StoreHouseSelectMore.GetStoreHouseNames(item.value);
    if (!r.error) fillList(splitPairs(r.value, '&', ':'));
}
</script>
</head>
<body>
<form id="Form1" runat="server">
<table><tr>
<td><div id="tree"><asp:PlaceHolder id="jsPc" runat="server" /></div></td>
<td>可选仓库<br /><asp:ListBox id="lstAllUser" runat="server" SelectionMode="Multiple" CssClass="l" ondblclick="moveItems('lstAllUser','lstSUser')" /></td>
<td><br /><input type="button" value="&gt;" onclick="moveItems('lstAllUser','lstSUser')" /><br /><input type="button" value="&gt;&gt;" onclick="moveItems('lstAllUser','lstSUser',true)" /><br />
<input type="button" value="&lt;" onclick="moveItems('lstSUser','lstAllUser')" /><br /><input type="button" value="&lt;&lt;" onclick="moveItems('lstSUser','lstAllUser',true)" /></td>
<td>已选仓库<br /><asp:ListBox id="lstSUser" runat="server" SelectionMode="Multiple" CssClass="l" ondblclick="moveItems('lstSUser','lstAllUser')" /></td>
</tr></table>
<input type="button" value="确定" onclick="returnSelected('selectStoreHouseBack')" /> <input type="button" value="关闭" onclick="window.close()" />
<div style="display:none">
<asp:Label id="Label5" runat="server" /><asp:DropDownList id="dorr" runat="server" /><asp:Label id="Label2" runat="server" /><asp:TextBox id="UserName" runat="server" />
<asp:Label id="Label4" runat="server" /><asp:DropDownList id="RoleID" runat="server" /><asp:Label id="Label6" runat="server" /><asp:DropDownList id="DepartmentID" runat="server" />
<asp:Label id="Label3" runat="server" /><asp:DropDownList id="States" runat="server" /><asp:Label id="Label1" runat="server" /><asp:DropDownList id="PostID" runat="server" />
<asp:Label id="Label7" runat="server" /><asp:DropDownList id="BusinessID" runat="server" />
<asp:TextBox id="tmpValue" runat="server" /><asp:TextBox id="frmName" runat="server" /><asp:LinkButton id="LinkButtonHidden" runat="server" />
</div>
</form>
</body>
</html>
