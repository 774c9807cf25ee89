<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MainUI.Main" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>主界面</title>
<style>
body { margin:0; font:13px sans-serif; }
#top { height:32px; line-height:32px; padding:0 10px; background:#dde6f0; }
#top a { float:right; margin-left:12px; }
#menu { position:absolute; top:32px; left:0; bottom:0; width:210px; overflow:auto; border-right:1px solid #aab; }
#menu ul { padding-left:16px; }
#notice { width:60%; margin-left:30px; vertical-align:middle; } #noticeList { margin:0; padding:0; } #noticeList li { display:inline; margin-right:30px; }
#status { float:right; margin-right:20px; } #status a { margin-left:8px; }
#onlinePanel { display:none; position:absolute; right:10px; top:32px; width:220px; height:360px; background:#fff; border:1px solid #889; z-index:5; }
#wakeBox { display:none; position:absolute; right:10px; bottom:10px; width:300px; background:#fffbe6; border:1px solid #cb9; z-index:6; padding:6px; } #wakeHead a { float:right; }
#main_fr { position:absolute; top:32px; left:211px; right:0; bottom:0; width:calc(100% - 211px); height:calc(100% - 32px); border:0; }
</style>
</head>
<body>
<div id="top"><a id="logout" href="<%= IPATH %>/SessionEnd.aspx?Action=UnLogin" target="_top">退出</a>当前用户：<span id="userName"><%= UserName %></span>
<marquee id="notice" scrollamount="3"><ul id="noticeList"></ul></marquee>
<span id="status"><a href="javascript:togglePanel()">在线 <b id="onlineCount">0</b></a> <a href="javascript:togglePanel()">消息 <b id="messageCount">0</b></a>
<a id="wakeLink" style="display:none" href="javascript:ActionPerform('100580','提醒','SystemManagement/Desk/TimeMessageList.aspx')">提醒 <b id="wakeCount">0</b></a></span></div>
<iframe id="onlinePanel" src="about:blank"></iframe>
<div id="wakeBox"><div id="wakeHead">提醒 <a href="javascript:_Wake.Close()">关闭</a></div><div id="wakeText"></div></div>
<div id="menu"><%= MenuHtml %></div>
<iframe id="main_fr" name="main_fr" src="<%= HomePage %>"></iframe>
<script type="text/javascript">
// 各页打开菜单的页面：top.ActionPerform(菜单编号, 名称, 相对网站根的地址)
function ActionPerform(menuId, name, url) { document.getElementById('main_fr').src = '<%= IPATH %>/' + url.replace(/^\//, ''); }
// 滚动公告：点击在内容框架中打开
var ScrollNotice = { ShowNotice: function (id) { document.getElementById('main_fr').src = '<%= IPATH %>/OfficeManagement/Main/ViewNews.aspx?id=' + id; } };
// 在线人数、未读消息与提醒：定时询问 UserOnline.aspx，到时的提醒弹出一次
function ask(action) {
    var x = new XMLHttpRequest();
    x.open('GET', '<%= IPATH %>/SystemManagement/Message/UserOnline.aspx?action=' + action + '&t=' + new Date().getTime(), false);
    x.send();
    return x.status == 200 ? x.responseText : '';
}
function ReadWakeMessage(id) { _Wake.GetRead(id); }
var _Wake = {
    GetRead: function (id) { ask('ReadWake&TimeID=' + id); },
    Close: function () { document.getElementById('wakeBox').style.display = 'none'; },
    Check: function () {
        var text = unescape(ask('TimeWake'));
        if (text) { document.getElementById('wakeText').innerHTML = text; document.getElementById('wakeBox').style.display = 'block'; }
    }
};
function togglePanel() {
    var p = document.getElementById('onlinePanel'), open = p.style.display != 'block';
    p.style.display = open ? 'block' : 'none';
    if (open) p.src = '<%= IPATH %>/SystemManagement/Message/Online.aspx';
}
function poll() {
    var online = eval(ask('Online') || '({})');
    if (online.IsLogin) { alert('您的帐号已在 ' + online.IP + ' 登录(' + online.LoginTime + ')！'); top.location = '<%= IPATH %>/SessionEnd.aspx?Action=UnLogin'; return; }
    if (online.OnlineCount != null) { document.getElementById('onlineCount').textContent = online.OnlineCount; document.getElementById('messageCount').textContent = online.MessageCount; }
    var wake = eval(ask('WakeCount&TypeID=1') || '({})');
    document.getElementById('wakeLink').style.display = wake.WakeShow ? '' : 'none';
    document.getElementById('wakeCount').textContent = wake.Count || 0;
    _Wake.Check();
}
poll();
setInterval(poll, 60000);
var req = new XMLHttpRequest();
req.open('GET', '<%= IPATH %>/SystemManagement/Message/ScrollNotice.aspx');
req.onload = function () { if (req.status == 200) document.getElementById('noticeList').innerHTML = req.responseText; };
req.send();
</script>
</body>
</html>
