<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.RoutinelyManager.Document.ReceiveIndex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>收文</title>
<style>body { margin:0; } #docFrame { width:100%; height:100%; border:0; position:absolute; top:0; left:0; }</style>
</head>
<body>
<iframe id="docFrame" name="docFrame" src="ReceiveList.aspx"></iframe>
</body>
</html>
