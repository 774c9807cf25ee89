<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.SaveOperatorHouseRelation" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /></head>
<body>
<script type="text/javascript">
function success() { parent.success(); }
function fail(msg) { parent.fail(msg); }
<asp:PlaceHolder id="jsHolder" runat="server" />
</script>
</body>
</html>
