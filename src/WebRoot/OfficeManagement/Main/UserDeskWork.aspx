<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.Main.UserDeskWork" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>快捷工作</title>
<style>body { font:13px sans-serif; margin:4px; } .AC { display:inline-block; margin:3px 10px; } .AC li { list-style:none; }</style>
</head>
<body>
<asp:PlaceHolder id="jsPc" runat="server" />
<div><a href="javascript:void(0)" onclick="top.ActionPerform('10100003', '快捷工作设置', 'OfficeManagement/Main/UserDeskWorkSet.aspx')">设置</a></div>
</body>
</html>
