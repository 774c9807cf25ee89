<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CRM.HouseSet.SaveRoomDetail" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /></head>
<body>
<script type="text/javascript">
<asp:PlaceHolder id="jsHolder" runat="server" />
</script>
</body>
</html>
