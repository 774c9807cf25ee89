<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.OperateSalonHouseRelation" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /></head>
<body>
<script type="text/javascript">
function ExecuteSuccess() { parent.ExecuteSuccess(); }
function ExecuteError(msg) { parent.ExecuteError(msg); }
<asp:PlaceHolder id="jsHolder" runat="server" />
</script>
</body>
</html>
