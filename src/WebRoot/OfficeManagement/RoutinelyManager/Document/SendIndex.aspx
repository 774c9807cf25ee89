<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.RoutinelyManager.Document.SendIndex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>发文</title>
<style>body { margin:0; font:13px sans-serif; } #bar { padding:4px 8px; background:#eef2f7; } #docFrame { width:100%; height:calc(100% - 30px); border:0; position:absolute; top:30px; left:0; }</style>
</head>
<body>
<div id="bar"><a href="SendDocument.aspx" target="docFrame">新建公文</a> | <a href="SendList.aspx" target="docFrame">已发公文</a></div>
<iframe id="docFrame" name="docFrame" src="SendList.aspx"></iframe>
</body>
</html>
