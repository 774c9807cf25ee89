<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.UserSelectMoreAll" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择人员</title>
<style>body { font:13px sans-serif; } td { vertical-align:top; padding:3px; } select.l { width:170px; height:280px; } #tree { width:200px; height:420px; overflow:auto; border:1px solid #ccc; }</style>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
<script type="text/javascript" src="../../../script/UserSelectMore.js"></script>
</head>
<body>
<form id="Form1" runat="server">
<table><tr>
<td><div id="tree"><asp:PlaceHolder id="jsPc" runat="server" /></div></td>
<td>
姓名 <asp:TextBox id="txtUserName" runat="server" Width="90" /> 角色 <asp:DropDownList id="RoleID" runat="server" /><br />
部门 <input type="text" id="txtDepartmentName" runat="server" style="width:160px" /><input type="hidden" id="hidDepartmentID" runat="server" /><br />
状态 <asp:DropDownList id="States" runat="server" /> 岗位 <asp:DropDownList id="PostID" runat="server" /> 职位 <asp:DropDownList id="BusinessID" runat="server" />
<asp:Button id="btnSearch" runat="server" Text="查询" OnClientClick="search(); return false;" /><br />
按角色 <asp:DropDownList id="dorr" runat="server" onchange="listRole(this.value)" />
<table><tr>
<td>可选人员<br /><asp:ListBox id="lstAllUser" runat="server" SelectionMode="Multiple" CssClass="l" ondblclick="moveUsers('lstAllUser','lstSUser')" onchange="showInfo(this)" /></td>
<td><br /><input type="button" value="&gt;" onclick="moveUsers('lstAllUser','lstSUser')" /><br /><input type="button" value="&gt;&gt;" onclick="moveUsers('lstAllUser','lstSUser',true)" /><br />
<input type="button" value="&lt;" onclick="moveUsers('lstSUser','lstAllUser')" /><br /><input type="button" value="&lt;&lt;" onclick="moveUsers('lstSUser','lstAllUser',true)" /></td>
<td>已选人员<br /><asp:ListBox id="lstSUser" runat="server" SelectionMode="Multiple" CssClass="l" ondblclick="moveUsers('lstSUser','lstAllUser')" onchange="showInfo(this)" /></td>
</tr></table>
<span id="userInfo"></span><br />
<input type="button" value="确定" onclick="ok()" /> <input type="button" value="关闭" onclick="window.close()" />
</td></tr></table>
<div style="display:none"><asp:TextBox id="tmpValue" runat="server" /><asp:TextBox id="frmName" runat="server" /><asp:LinkButton id="LinkButtonHidden" runat="server" /></div>
</form>
<script type="text/javascript">
UserSelect.page = WebRoot.publicInfo.OfficeManagement.ShowSelect.UserSelectMore;
UserSelect.query = '&Power=ALL';
addAll(['RoleID', 'States', 'PostID', 'BusinessID'], '全部');
addAll(['dorr'], '--请选择--');
DepartmentLookup('txtDepartmentName', 'hidDepartmentID');
</script>
</body>
</html>
