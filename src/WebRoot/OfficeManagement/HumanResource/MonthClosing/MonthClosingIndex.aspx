<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosingIndex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>月度结薪</title>
<style>html, body, iframe { margin:0; width:100%; height:100%; border:0; }</style>
</head>
<body>
<iframe id="closingFrame" name="closingFrame" src="MonthClosing.aspx"></iframe>
</body>
</html>
