<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.DeleteObject" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /></head>
<body>
<script type="text/javascript">
function DeleteSuccess(count) { parent.DeleteSuccess(count); }
function DeleteError(msg) { parent.DeleteError(msg); }
<asp:PlaceHolder id="jsHolder" runat="server" />
</script>
</body>
</html>
