<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.UploadFile" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>上传文件</title>
</head>
<body style="margin:0">
<form id="FileForm" runat="server" enctype="multipart/form-data">
<input type="file" id="d_file" runat="server" onchange="if (this.value) this.form.submit();" />
</form>
</body>
</html>
