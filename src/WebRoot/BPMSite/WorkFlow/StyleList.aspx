<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.WorkFlow.StyleList" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>业务类别</title><style>body{font:13px sans-serif} div{padding:3px}</style>
<script type="text/javascript">
// 选中类别：右边列出该类别的业务
function goList(id) { parent.frames['right'].location.href = 'Business2BPMList.aspx?StyleID=' + id; }
</script>
</head>
<body>
<form id="form1" runat="server">
<div><a href="javascript:void(0);" onclick="parent.frames['right'].location.href='Business2BPMList.aspx'">全部</a></div>
<%= GetList %>
</form>
</body>
</html>
