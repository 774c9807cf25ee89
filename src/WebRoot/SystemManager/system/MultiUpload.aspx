<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.system.MultiUpload" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>上传附件</title>
</head>
<body>
<form id="Form1" runat="server" enctype="multipart/form-data">
<asp:Label id="titleLab" runat="server" Text="上传附件" />
<div><input type="file" id="File1" runat="server" /></div>
<div><input type="file" id="File2" runat="server" /></div>
<div><input type="file" id="File3" runat="server" /></div>
<div><input type="file" id="File4" runat="server" /></div>
<input type="submit" value="上传" />
<asp:Panel id="affixLab" runat="server" Visible="false"><asp:Label id="Label2" runat="server" Text="已有附件" /></asp:Panel>
<asp:Panel id="affix" runat="server" Visible="false" />
</form>
</body>
</html>
