<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.WorkFlow.TreePostList" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>全部流程</title></head>
<body style="margin:0">
<form id="form1" runat="server">
<!-- 左为全部流程，选中的流程的发起表单在右边打开 -->
<iframe name="tree" src="PostRequestAll.aspx" style="width:25%;height:95vh;border:0;border-right:1px solid #ccc"></iframe><iframe name="form" style="width:73%;height:95vh;border:0"></iframe>
</form>
</body>
</html>
