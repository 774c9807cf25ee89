<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManagement.Message.OnlineHtml" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>在线用户</title>
<style>body { font:13px sans-serif; margin:2px; } table.UserOnlineList td { padding:1px 4px; } .selectData { background:#dde6f0; }
.UserWake:before { content:'✉'; color:#c00; } .UserOnlie:before { content:'●'; color:#2a2; } .UserEnabled:before { content:'○'; color:#999; }</style>
</head>
<body>
<form id="Form1" runat="server"><asp:Label id="UserName" runat="server" /></form>
<div id="list"></div>
<script type="text/javascript">
// 用户列表(UserOnline.aspx?action=UserList)：有未读消息的在前，其次在线的，可显示全部用户；双击打开对话窗口
var UserOnline_Time_Flag = true, showAll = false;
window._SysMsg = {
    GetList: function (all) {
        if (all != null) showAll = all;
        var x = new XMLHttpRequest();
        x.open('GET', 'UserOnline.aspx?action=UserList' + (showAll ? '&Flag=1' : '') + '&t=' + new Date().getTime(), false);
        x.send();
        document.getElementById('list').innerHTML = unescape(x.responseText);
    }
};
function MessageWindowOpen(id, name) { window.open('Message.aspx?UserID=' + id + '&Name=' + encodeURIComponent(name), 'msg' + id, 'width=520,height=460'); }
_SysMsg.GetList(false);
setInterval(function () { if (UserOnline_Time_Flag) _SysMsg.GetList(); }, 20000);
</script>
</body>
</html>
