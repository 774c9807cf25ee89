<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.BlacklistIndex" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>黑名单</title></head>
<body style="margin:0">
<iframe name="main" src="Blacklist.aspx" style="width:100%;height:95vh;border:0"></iframe>
</body>
</html>
