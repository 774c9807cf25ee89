<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.UserDesk" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的桌面</title>
<script type="text/javascript" src="../script/Desk.js"></script>
<style>body { font:13px sans-serif; } ul.col { display:inline-block; vertical-align:top; width:32%; list-style:none; padding:4px; margin:0; min-height:200px; box-sizing:border-box; }
li.Desk_M { border:1px solid #bcd; margin-bottom:6px; } .HEAD { background:#eef2f7; padding:3px 6px; cursor:move; }</style>
</head>
<body>
<form id="Form1" runat="server">
<ul class="col" id="c0"><asp:PlaceHolder id="Left" runat="server" /></ul><ul class="col" id="c1"><asp:PlaceHolder id="Middle" runat="server" /></ul><ul class="col" id="c2"><asp:PlaceHolder id="Right" runat="server" /></ul>
</form>
<script type="text/javascript">
var cols = [document.getElementById('c0'), document.getElementById('c1'), document.getElementById('c2')];
Desk.drag(cols, function () {
    var res = WebRoot.OfficeManagement.UserDesk.Save(Desk.xml(cols));
    if (res.error) alert(res.error.Message);
});
</script>
</body>
</html>
