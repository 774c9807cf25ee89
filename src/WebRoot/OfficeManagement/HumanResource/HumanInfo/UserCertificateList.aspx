<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserCertificateList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>证书管理</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
<script type="text/javascript" src="../../../script/File.js"></script>
</head>
<body>
<form id="myForm" runat="server">
证书类型 <select id="certificateType" runat="server" onchange="loadNames()"></select>
证书名称 <select id="certificateName" runat="server" onchange="loadLevels()"><option value="">--请选择--</option></select>
证书级别 <select id="certificateLevel" runat="server"></select>
部门 <input type="text" id="txtDepartmentName" runat="server" /><input type="hidden" id="hidDepartmentID" runat="server" />
姓名 <asp:TextBox id="userName" runat="server" Width="80" />
职务 <input type="text" id="BusinessName" runat="server" /><input type="hidden" id="BusinessID" runat="server" />
证书编号 <asp:TextBox id="certificateNo" runat="server" Width="100" />
<input type="button" id="btnQuery" runat="server" value="查询" onclick="search()" />
<input type="button" id="btnReset" runat="server" value="重置" onclick="document.getElementById('myForm').reset(); search()" />
<input type="button" id="btnExcel" runat="server" value="导出Excel" onclick="toExcel()" />
<a href="CertificateSearchList.aspx?action=Wake">到期提醒</a> <a href="CertificateSearchList.aspx">到期查询</a> <a href="CertificateBorrowSearchList.aspx">借用记录</a>
</form>
<div id="grid"></div>
<script type="text/javascript">
var page = WebRoot.OfficeManagement.HumanResource.HumanInfo.UserCertificateList;
var grid = new Grid('grid', page.Grid, ['序号', '姓名', '性别', '职务', '部门', '取证日期', '证书类型', '证书名称', '证书级别', '证书编号', '有效期', '状态', '扣款', '服务期', '报销', '附件', '合同附件', '借用', '操作'], 20);
function $v(id) { return document.getElementById(id).value.replace(/[§_]/g, ''); }
function options(sel, res) {
    var s = document.getElementById(sel), items = eval(unescape(res.value)).Item;
    s.options.length = 0; s.options.add(new Option('--请选择--', ''));
    for (var i = 0; i < items.length; i++) s.options.add(new Option(items[i].TypeName, items[i].TypeCode));
}
function loadNames() { options('certificateName', page.GetComboList($v('certificateType') || '-1', '0')); loadLevels(); }
function loadLevels() { options('certificateLevel', page.GetComboList($v('certificateType') || '-1', $v('certificateName') || '-1')); }
function condition() {
    var c = '';
    if ($v('certificateType')) c += 'A_CertificateType_I_=_' + $v('certificateType') + '§';
    if ($v('certificateName')) c += 'A_CertificateName_I_=_' + $v('certificateName') + '§';
    if ($v('certificateLevel')) c += 'A_CertificateLevel_I_=_' + $v('certificateLevel') + '§';
    if ($v('hidDepartmentID')) c += 'B_DepartmentID_I_=_' + $v('hidDepartmentID') + '§';
    if ($v('userName')) c += 'B_UserName_S_like_' + $v('userName') + '§';
    if ($v('BusinessName')) c += 'BU_ParamValueName_S_like_' + $v('BusinessName') + '§';
    if ($v('certificateNo')) c += 'A_CertificateNo_S_like_' + $v('certificateNo') + '§';
    return c;
}
function search() { grid.load(condition(), 1); }
function toExcel() { window.location = 'UserCertificateList.aspx?jzr_Grid_ToExcel=1&Condition=' + encodeURIComponent(escape(condition())); }
function OpenUser(id) { window.open('UserInfo.aspx?userid=' + id, 'userInfo'); }
function doBorrow(id, no) { window.open('CertificateBorrow.aspx?ID=' + id, 'borrow', 'width=520,height=360'); }
function doBack(borrowId, no) { window.open('CertificateBorrow.aspx?BorrowID=' + borrowId, 'borrow', 'width=520,height=360'); }
function doHistory(id) { window.open('CertificateBorrowSearchList.aspx?ID=' + id, 'borrowHistory', 'width=900,height=500'); }
// 字典下拉框前加“不限”
['certificateType', 'certificateLevel'].forEach(function (id) { var s = document.getElementById(id); s.options.add(new Option('--请选择--', ''), 0); s.selectedIndex = 0; });
DepartmentLookup('txtDepartmentName', 'hidDepartmentID');
search();
</script>
</body>
</html>
