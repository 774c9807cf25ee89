<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserMuster" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>花名册</title>
<style>html, body, iframe { margin:0; width:100%; height:100%; border:0; }</style>
</head>
<body>
<iframe id="musterFrame" name="musterFrame"></iframe>
<script type="text/javascript">
// 桌面提醒带 action 时直接列出该提醒的员工，否则先设查询条件
var action = (location.search.match(/[?&]action=(\w+)/) || [])[1];
document.getElementById('musterFrame').src = action ? 'QueryResult.aspx?action=' + action : 'QueryCondition.aspx';
</script>
</body>
</html>
