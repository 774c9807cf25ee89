<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.LoginLJ" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%= HttpUtility.HtmlEncode(AppName) %></title>
<style>
body { font:14px sans-serif; background:#eef2f6; }
#box { width:320px; margin:80px auto; padding:20px; border:1px solid #aab; }
#box div { margin:8px 0; }
#msg { color:#b00; min-height:18px; }
</style>
<script type="text/javascript">
// 登录：把本页的账号、密码、校验码、记住账号转为 Login.aspx 所读的字段，提交到隐藏框架；其答复调用下面的函数
function doLogin() {
    var f = document.getElementById('loginPost'), chk = document.getElementById('ImgCode');
    f.sAccount.value = document.getElementById('UserName').value;
    f.sLogPwd.value = document.getElementById('PassWord').value;
    f.sImgTxt.value = chk ? chk.value : '';
    f.sFlag.value = document.getElementById('SaveFlag').checked ? '2' : '3';
    f.submit();
    return false;
}
function ExecuteSuccess(d) {
    top.location = 'MainUI/Main.aspx';
}
function ExecuteError(msg, mingMa) {
    var i = msg.indexOf('-');
    document.getElementById('msg').innerHTML = i >= 0 ? msg.substring(i + 1) : msg;
    var img = document.getElementById('chkImg');
    if (img) img.src = 'MakeCheckImage.aspx?' + new Date().getTime();
    document.getElementById(msg.indexOf('3-') == 0 ? 'ImgCode' : 'PassWord').focus();
}
function ChangePassword(first) {
    alert(first ? '首次登录，请修改密码。' : '密码已过期，请修改密码。');
    top.location = 'publicInfo/OfficeManagement/ShowSelect/UserPasswdSelect.aspx';
}
// 登录页的颜色与背景图片(系统参数 901001/3、/6、/4)
function applySetting() {
    var res = WebRoot.Login2011.GetSetting();
    if (res.error || !res.value) return;
    var s = eval(unescape(res.value)), b = document.body;
    if (s.bgcolor) b.style.backgroundColor = s.bgcolor;
    if (s.textcolor) b.style.color = s.textcolor;
    if (s.bgimage) b.style.backgroundImage = 'url(' + s.bgimage + ')';
}
</script>
</head>
<body class="<%= HttpUtility.HtmlAttributeEncode(Skin) %>" onload="applySetting(); document.getElementById('UserName').focus()">
<form id="fmlogin" runat="server" onsubmit="return doLogin();">
<div id="box">
<h3><%= HttpUtility.HtmlEncode(AppName) %></h3>
<div>账号：<input type="text" id="UserName" runat="server" /></div>
<div>密码：<input type="password" id="PassWord" runat="server" /></div>
<div id="chkimg" runat="server">校验码：<input type="text" id="ImgCode" runat="server" size="6" /> <img id="chkImg" src="MakeCheckImage.aspx" alt="" /></div>
<div><input type="checkbox" id="SaveFlag" runat="server" />记住账号</div>
<div id="msg"></div>
<div><input type="submit" id="btnLogin" value="登录" /></div>
</div>
</form>
<form id="loginPost" method="post" action="Login.aspx" target="loginFrame">
<input type="hidden" name="sAccount" /><input type="hidden" name="sLogPwd" /><input type="hidden" name="sImgTxt" /><input type="hidden" name="sFlag" />
</form>
<iframe name="loginFrame" style="display:none"></iframe>
</body>
</html>
