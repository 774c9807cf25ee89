<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UploadFile" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>上传附件</title>
</head>
<body>
<form id="myForm" runat="server" enctype="multipart/form-data">
<table id="PicShow" runat="server"><tr><td id="TdShow" runat="server"></td></tr></table>
<asp:Label id="Label1" runat="server" Text="文件：" /><input type="file" id="fileImage" runat="server" />
<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="fileImage" ErrorMessage="请选择文件" Enabled="false" />
<asp:RegularExpressionValidator id="RegularExpressionValidator1" runat="server" ControlToValidate="fileImage" ValidationExpression=".*" Enabled="false" />
<asp:Button id="btnSave" runat="server" Text="上传" OnClick="btnSave_Click" CausesValidation="false" />
<asp:Button id="btnDel" runat="server" Text="删除" CausesValidation="false" />
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
</form>
</body>
</html>
