<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.Login" %>
<html><head><meta charset="utf-8" /></head><body>
<script type="text/javascript">
var ExecuteSuccess = parent.ExecuteSuccess, ExecuteError = parent.ExecuteError, ChangePassword = parent.ChangePassword;
<asp:PlaceHolder id="jsHolder" runat="server" />
</script>
</body></html>
