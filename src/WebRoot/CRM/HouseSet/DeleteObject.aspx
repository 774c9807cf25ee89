<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CRM.HouseSet.DeleteObject" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /></head>
<body>
<script type="text/javascript">
function ExecuteSuccess(path) { parent.ExecuteSuccess(path); }
function ExecuteError(msg) { parent.ExecuteError(msg); }
<asp:PlaceHolder id="jsHolder" runat="server" />
</script>
</body>
</html>
