<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.ShowUploadFile" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>上传图片</title>
<script type="text/javascript">var IPATH = '<%= IPATH %>', FileID = '<%= FileID %>', ImageURL = '<%= HttpUtility.JavaScriptStringEncode(ImageURL ?? "") %>';</script>
</head>
<body>
<form id="paramForm" runat="server" enctype="multipart/form-data">
<table>
<tr><td id="tdfile"></td></tr>
<tr><td><input type="file" id="uploadfile" runat="server" accept="image/*" /></td></tr>
<tr><td><input type="button" id="btnsave" runat="server" value="上传" /> <input type="button" id="btndelete" runat="server" value="删除" style="display:none" />
    <input type="button" value="关闭" onclick="window.close()" /></td></tr>
</table>
<asp:PlaceHolder id="javaHolder" runat="server" />
</form>
<script type="text/javascript">
var tdfile = document.getElementById('tdfile');
if (ImageURL) { tdfile.innerHTML = "<img src='" + IPATH + "/" + ImageURL + "' width='180px' height='300px' border='0'>"; document.paramForm.btndelete.style.display = ''; }
</script>
</body>
</html>
