<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.WorkFlow.Business2BPMIndex" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>业务流程设置</title></head>
<body style="margin:0">
<!-- 左为业务类别(StyleList)，右为该类别的业务与其流程(Business2BPMList) -->
<iframe name="left" src="StyleList.aspx" style="width:18%;height:95vh;border:0;border-right:1px solid #ccc"></iframe><iframe name="right" src="Business2BPMList.aspx" style="width:80%;height:95vh;border:0"></iframe>
</body>
</html>
