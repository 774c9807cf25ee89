<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.SaveAction" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /></head>
<body>
<script type="text/javascript">
function UpdateSuccess(id, name, p) { parent.UpdateSuccess(id, name, p); }
function InsertSuccess(id, name, p) { parent.InsertSuccess(id, name, p); }
function SaveError(msg) { parent.SaveError(msg); }
<asp:PlaceHolder id="jsHolder" runat="server" />
</script>
</body>
</html>
