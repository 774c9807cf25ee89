<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserAdd0" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>新增员工</title>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
<style>td { padding:3px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<h3>新增员工 第一步：身份信息</h3>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<table>
<tr><td><asp:Label id="userNameLab" runat="server" Text="姓名" /></td>
    <td><asp:TextBox id="userName" runat="server" /><input type="text" id="escapeUserName" runat="server" style="display:none" />
    <asp:RequiredFieldValidator id="checkUserName" runat="server" ControlToValidate="userName" ErrorMessage="请输入姓名" Display="Dynamic" /></td></tr>
<tr><td><asp:Label id="sexLab" runat="server" Text="性别" /></td><td><asp:DropDownList id="sex" runat="server" /></td></tr>
<tr><td><asp:Label id="postTitleLab" runat="server" Text="身份证号" /></td>
    <td><asp:TextBox id="postTitle" runat="server" MaxLength="18" />
    <asp:RequiredFieldValidator id="checkPostTitle" runat="server" ControlToValidate="postTitle" ErrorMessage="请输入身份证号" Display="Dynamic" /></td></tr>
<tr><td><asp:Label id="birthdayLab" runat="server" Text="出生日期" /></td><td><asp:TextBox id="birthday" runat="server" placeholder="yyyy-mm-dd" /></td></tr>
<tr><td><asp:Label id="departmentIdLab" runat="server" Text="部门" /></td>
    <td><input type="text" id="txtDepartmentName" runat="server" /><input type="text" id="departmentId" runat="server" style="display:none" /><img id="cDepartmentID" runat="server" alt="" />
    <asp:RequiredFieldValidator id="RequireddepartmentId" runat="server" ControlToValidate="txtDepartmentName" ErrorMessage="请选择部门" Display="Dynamic" /></td></tr>
</table>
<asp:Button id="btnNext" runat="server" Text="下一步" OnClick="btnNext_Click" OnClientClick="return beforeNext()" CausesValidation="false" />
<input type="button" id="btnBack" value="返回" runat="server" onserverclick="btnBack_Click" causesvalidation="false" />
</form>
<script type="text/javascript">
function $(id) { return document.getElementById(id); }
// 姓名转义后提交；身份证号带出出生日期
function beforeNext() {
    if (!$('userName').value.replace(/\s/g, '')) { alert('请输入姓名'); return false; }
    if (!$('postTitle').value.replace(/\s/g, '')) { alert('请输入身份证号'); return false; }
    if (!$('departmentId').value) { alert('请从列表中选择部门'); return false; }
    $('escapeUserName').value = encodeURIComponent($('userName').value);
    return true;
}
$('postTitle').onchange = function () {
    var m = /^\d{6}(\d{4})(\d{2})(\d{2})/.exec(this.value);
    if (m && !$('birthday').value) $('birthday').value = m[1] + '-' + m[2] + '-' + m[3];
};
DepartmentLookup('txtDepartmentName', 'departmentId');
</script>
</body>
</html>
