<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot._Default" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%= AppName %></title>
<style>
body { font:14px sans-serif; background:#eef2f6; }
#box { width:320px; margin:80px auto; padding:20px; background:#fff; border:1px solid #aab; }
#box div { margin:8px 0; }
#msg { color:#b00; min-height:18px; }
</style>
<script type="text/javascript">
function ExecuteSuccess(d) {
    top.location = '<%= IPATH == "/" ? "" : IPATH %>/MainUI/Main.aspx';
}
function ExecuteError(msg, mingMa) {
    var i = msg.indexOf('-');
    document.getElementById('msg').innerHTML = i >= 0 ? msg.substring(i + 1) : msg;
    var img = document.getElementById('chkImg');
    if (img) img.src = 'MakeCheckImage.aspx?' + new Date().getTime();
    document.getElementById(msg.indexOf('3-') == 0 ? 'sImgTxt' : 'sLogPwd').focus();
}
function ChangePassword(first) {
    alert(first ? '首次登录，请修改密码。' : '密码已过期，请修改密码。');
    top.location = '<%= IPATH == "/" ? "" : IPATH %>/publicInfo/OfficeManagement/ShowSelect/UserPasswdSelect.aspx';
}
</script>
</head>
<body onload="document.getElementById('sAccount').focus()">
<asp:Panel id="Panel1" runat="server">
<form id="fmlogin" method="post" action="Login.aspx" target="loginFrame">
<div id="box">
<h3><%= AppName %></h3>
<div>账号：<input type="text" id="sAccount" name="sAccount" runat="server" /></div>
<div>密码：<input type="password" id="sLogPwd" name="sLogPwd" runat="server" /></div>
<% if ("1".Equals(Session["checkImgFlag"])) { %>
<div>校验码：<input type="text" id="sImgTxt" name="sImgTxt" size="6" /> <img id="chkImg" src="MakeCheckImage.aspx" alt="" /></div>
<% } %>
<div><input type="radio" id="radioFlag2" name="sFlag" value="2" runat="server" />记住账号
<input type="radio" id="radioFlag3" name="sFlag" value="3" runat="server" />不记住</div>
<div id="msg"></div>
<div><input type="submit" id="btnLogin" value="登录" /></div>
</div>
</form>
</asp:Panel>
<iframe name="loginFrame" style="display:none"></iframe>
<script type="text/javascript"><asp:PlaceHolder id="jsHolder" runat="server" /></script>
</body>
</html>
