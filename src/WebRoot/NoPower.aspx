<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.NoPower" %>
<html><head><meta charset="utf-8" /><title>没有权限</title></head>
<body><p>您没有访问该页面的权限。</p></body></html>
