<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.DepartmentLoadTreeMono" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择部门</title>
<script type="text/javascript" src="../../../script/xtree.js"></script>
<script type="text/javascript" src="../../../script/SelectReturn.js"></script>
<script type="text/javascript">
// 点选一个部门(或 ShowUser=1 时的一个人员)即返回
function NodeSelect(id, name, ancestorName) { DepartmentReturn(id, name, ancestorName); }
function UserSelect(userId, fullName, account, userName, department) {
    var target = window.opener || (window.parent != window ? window.parent : null);
    if (target && target.UserSelected) target.UserSelected(userId, userName, fullName, account, department);
    window.returnValue = userId + '|' + userName;
    if (window.opener) window.close();
}
</script>
</head>
<body style="font:13px sans-serif">
<form id="Form1" runat="server">
<asp:PlaceHolder id="jsPc" runat="server" />
</form>
</body>
</html>
