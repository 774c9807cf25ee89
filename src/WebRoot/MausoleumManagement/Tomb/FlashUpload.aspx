<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Tomb.FlashUpload" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>上传地图</title></head>
<body>
<script type="text/javascript">
function saveResult(msg) { if (window.parent && window.parent != window && window.parent.saveResult) window.parent.saveResult(msg); else document.write(msg || '地图已保存'); }
<asp:PlaceHolder id="jsHolder" runat="server" />
</script>
</body>
</html>
