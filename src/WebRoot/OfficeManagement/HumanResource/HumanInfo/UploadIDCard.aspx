<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UploadIDCard" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>身份证扫描件</title>
<style>.Pic img{max-height:160px}</style>
<script src="../../../script/File.js"></script>
<script src="HumanInfo.js"></script>
<script src="../../../ajaxpro/core.ashx"></script>
<script src="../../../ajaxpro/WebRoot.OfficeManagement.HumanResource.HumanInfo.UserCertificateEdit,WebRoot.ashx"></script>
<script>
var userId = (location.search.match(/userid=(\d+)/i) || [])[1];
var NS = function () { return WebRoot.OfficeManagement.HumanResource.HumanInfo.UploadIDCard; };
function BandFile() { document.getElementById('picShow').innerHTML = unescape(NS().BandFile(document.getElementById('FileID').value).value); }
// 上传到员工的身份证附件组(没有时取新的组号)，并把组号记在员工上
function uploadCard() {
    var f = document.getElementById('FileID');
    if (!(parseInt(f.value) > 0)) f.value = unescape(WebRoot.OfficeManagement.HumanResource.HumanInfo.UserCertificateEdit.uploadFile().value);
    hrUpload(document.getElementById('cardFile'), f.value, 'upload\\user\\', false, function () {
        NS().Update('IDCardFileID∝' + f.value, userId);
        BandFile();
    });
}
_File.Reload = function () { BandFile(); };
window.onload = BandFile;
</script>
</head>
<body>
<form id="myForm" runat="server">
<input type="hidden" id="FileID" runat="server" />
<table><tr><td id="TdShow" runat="server"></td></tr></table>
<span id="Upload" runat="server"><input type="file" id="cardFile" /> <input type="button" value="上传" onclick="uploadCard()" /></span>
<asp:Button id="btnSave" runat="server" Text="保存" Visible="false" />
<asp:Button id="btnDel" runat="server" Text="删除" Visible="false" />
<div id="picShow" runat="server"></div>
</form>
</body>
</html>
