<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.CertificateBorrowSearchList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>证书借用记录</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
</head>
<body>
<form id="myForm" runat="server">
证书所属人 <input type="text" id="ownName" /> 借用人 <input type="text" id="borrowName" /> 证书编号 <input type="text" id="certNo" />
<input type="button" value="查询" onclick="search()" />
</form>
<div id="grid"></div>
<script type="text/javascript">
var grid = new Grid('grid', WebRoot.OfficeManagement.HumanResource.HumanInfo.CertificateBorrowSearchList.Grid,
    ['序号', '证书所属人', '证书名称', '证书编号', '借用人', '借用人部门', '借用日期', '预计归还日期', '是否归还', '归还日期', '备注'], 20);
var certId = (location.search.match(/[?&]ID=(\d+)/) || [])[1];
function $v(id) { return document.getElementById(id).value.replace(/[§_]/g, ''); }
function search() {
    var c = certId ? 'C_ID_I_=_' + certId + '§' : '';
    if ($v('ownName')) c += 'O_UserName_S_like_' + $v('ownName') + '§';
    if ($v('borrowName')) c += 'U_UserName_S_like_' + $v('borrowName') + '§';
    if ($v('certNo')) c += 'A_CertificateNo_S_like_' + $v('certNo') + '§';
    grid.load(c, 1);
}
search();
</script>
</body>
</html>
