<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserCertificateIndex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>证书管理</title>
<style>html, body, iframe { margin:0; width:100%; height:100%; border:0; }</style>
</head>
<body>
<iframe id="certificateList" name="certificateList" src="UserCertificateList.aspx"></iframe>
</body>
</html>
