<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.ShowTransport" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>转正</title></head>
<body style="margin:0">
<iframe name="main" src="<%= ViewState["iframeUrl"] %>" style="width:100%;height:95vh;border:0"></iframe>
</body>
</html>
