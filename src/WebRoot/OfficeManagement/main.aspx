<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.main" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>工作台</title>
<style>body { font:13px sans-serif; margin:0; } .box { display:inline-block; vertical-align:top; width:48%; margin:6px; border:1px solid #bcd; }
.box h4 { margin:0; padding:4px 6px; background:#eef2f7; } .box iframe { width:100%; border:0; }</style>
</head>
<body>
<div class="box"><h4>我的信息</h4><iframe src="TwoHomeUserInfo.aspx" height="150"></iframe></div>
<div class="box"><h4>快捷工作</h4><iframe src="Main/UserDeskWork.aspx" height="150"></iframe></div>
<div class="box"><h4>新闻中心</h4><iframe src="NewsIndex.aspx" height="300"></iframe></div>
<div class="box"><h4>日历与在线人员</h4><iframe src="../HomePageToolPanle.aspx" height="300"></iframe></div>
</body>
</html>
