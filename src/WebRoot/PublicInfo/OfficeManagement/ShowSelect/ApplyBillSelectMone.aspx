<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.ApplyBillSelectMone" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择采购申请单</title>
<style>body { font:13px sans-serif; } td { vertical-align:top; padding:3px; } select.l { width:230px; height:260px; }</style>
<script type="text/javascript" src="../../../script/StoreSelect.js"></script>
<script type="text/javascript">
// 按条件列出审核通过、可入库的采购申请单；确定时交给打开者的 selectApplyBillBack(申请单编号, 单号[类型][部门])
function search() {
    var c = 'A_BillNo_S_like_' + $s('txtBillNo').value + '§A_ApplyDate_D_>=_' + $s('txtBeginDate').value + '§A_ApplyDate_D_<=_' + $s('txtEndDate').value
        + '§A_DepartmentID_I_=_' + $s('hidDepartmentID').value + '§A_BuyType_I_=_' + $s('ddlBuyType').value
        + '§A_BuyClass_S_=_' + ($s('ddlBuyClass').value == '0' ? '' : $s('ddlBuyClass').value) + '§';
    var r = WebRoot.publicInfo.OfficeManagement.ShowSelect.ApplyBillSelectMone.Query(c);
    if (!r.error) fillList(eval(r.value));
}
// 部门选择页的回调
function DepartmentSelected(ids, names) { $s('hidDepartmentID').value = ids.split(',')[0]; $s('txtDepartmentName').value = names.split(',')[0]; }
</script>
</head>
<body>
<form id="Form1" runat="server">
单号 <asp:TextBox id="txtBillNo" runat="server" Width="110" />
申请日期 <input type="text" id="txtBeginDate" runat="server" placeholder="yyyy-mm-dd" style="width:90px" /> 至 <input type="text" id="txtEndDate" runat="server" placeholder="yyyy-mm-dd" style="width:90px" /><br />
部门 <input type="text" id="txtDepartmentName" runat="server" readonly="readonly" onclick="window.open('DepartmentSelect.aspx', 'dept', 'width=480,height=420')" style="width:130px" /><input type="hidden" id="hidDepartmentID" runat="server" />
<input type="button" value="清除" onclick="$s('hidDepartmentID').value = ''; $s('txtDepartmentName').value = ''" />
采购类别 <asp:DropDownList id="ddlBuyClass" runat="server" />
采购类型 <asp:DropDownList id="ddlBuyType" runat="server"><asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="1">日常</asp:ListItem><asp:ListItem Value="2">急购</asp:ListItem></asp:DropDownList>
<input type="button" value="查询" onclick="search()" />
<table><tr>
<td>可选申请单<br /><asp:ListBox id="lstAllUser" runat="server" SelectionMode="Multiple" CssClass="l" ondblclick="moveItems('lstAllUser','lstSUser')" /></td>
<td><br /><input type="button" value="&gt;" onclick="moveItems('lstAllUser','lstSUser')" /><br /><input type="button" value="&lt;" onclick="moveItems('lstSUser','lstAllUser')" /></td>
<td>已选申请单<br /><asp:ListBox id="lstSUser" runat="server" SelectionMode="Multiple" CssClass="l" ondblclick="moveItems('lstSUser','lstAllUser')" /></td>
</tr></table>
<input type="button" value="确定" onclick="returnSelected('selectApplyBillBack')" /> <input type="button" value="关闭" onclick="window.close()" />
<div style="display:none"><asp:TextBox id="tmpValue" runat="server" /><asp:TextBox id="frmName" runat="server" /><asp:LinkButton id="LinkButtonHidden" runat="server" /></div>
</form>
<script type="text/javascript">search();</script>
</body>
</html>
