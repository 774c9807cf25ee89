<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.error" %>
<html><head><meta charset="utf-8" /><title>错误</title></head>
<body><p>系统发生错误，请联系系统管理员。</p></body></html>
