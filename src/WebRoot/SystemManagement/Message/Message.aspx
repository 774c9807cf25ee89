<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManagement.Message.Message" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>消息</title>
<style>body { font:13px sans-serif; margin:6px; } #talk { height:280px; overflow:auto; border:1px solid #bcd; padding:4px; } .who { color:#36c; } .me .who { color:#2a2; } .when { color:#999; font-size:11px; }</style>
</head>
<body>
<form id="Form1" runat="server">
<input type="hidden" id="UserNameH" runat="server" /><input type="hidden" id="UserIDH" runat="server" />
<input type="hidden" id="ToUserIDH" runat="server" /><input type="hidden" id="ToUserNameH" runat="server" />
与 <asp:Label id="UserName" runat="server" /> 对话 <a href="javascript:history_(0)">历史记录</a>
<asp:DataGrid id="MyDataGrid" runat="server" Visible="false" />
</form>
<div id="talk"></div>
<textarea id="content" rows="3" style="width:100%"></textarea><br />
<input type="button" value="发送" onclick="send()" /> <input type="button" value="关闭" onclick="window.close()" />
<script type="text/javascript">
function $(id) { return document.getElementById(id); }
function esc(s) { return String(s).replace(/&/g, '&amp;').replace(/</g, '&lt;'); }
function line(name, text, when, me) { $('talk').insertAdjacentHTML('beforeend', '<div class="' + (me ? 'me' : '') + '"><span class="who">' + esc(name) + '</span> <span class="when">' + esc(when) + '</span><div>' + esc(text) + '</div></div>'); $('talk').scrollTop = 1e6; }
// 发送：Receive.aspx 接收 <Message><Content/><ToUserID/><ByValName/><SendDate/></Message>
function send() {
    var text = $('content').value;
    if (!text.replace(/\s/g, '')) return;
    var doc = document.implementation.createDocument('', 'Message', null), root = doc.documentElement;
    [['Content', text], ['ToUserID', $('ToUserIDH').value], ['ByValName', $('ToUserNameH').value], ['SendDate', new Date().toISOString()]].forEach(function (p) {
        var e = doc.createElement(p[0]); e.textContent = p[1]; root.appendChild(e);
    });
    var x = new XMLHttpRequest();
    x.open('POST', 'Receive.aspx', false);
    x.setRequestHeader('Content-Type', 'text/xml; charset=utf-8');
    x.send(new XMLSerializer().serializeToString(doc));
    if (x.status == 200) { line($('UserNameH').value, text, '刚才', true); $('content').value = ''; } else alert('发送失败！');
}
// 新消息：ReadMessage.aspx 返回对方发来的未读消息(读后为已读)
function receive() {
    var x = new XMLHttpRequest();
    x.open('GET', 'ReadMessage.aspx?UserID=' + $('ToUserIDH').value + '&t=' + new Date().getTime(), false);
    x.send();
    var rows = eval(x.responseText).Rows;
    for (var i = 0; i < rows.length; i++) line(rows[i].UserName, rows[i].Content, rows[i].WakeTime, false);
}
function history_(page) {
    var x = new XMLHttpRequest();
    x.open('GET', 'ReadMessageHistory.aspx?UserID=' + $('ToUserIDH').value + '&Page=' + page, false);
    x.send();
    var items = new DOMParser().parseFromString(x.responseText.replace(/^<\?xml[^>]*>/, ''), 'text/xml').getElementsByTagName('item');
    $('talk').innerHTML = '';
    for (var i = items.length - 1; i >= 0; i--) {
        var t = function (n) { return items[i].getElementsByTagName(n)[0].textContent; };
        line(t('SendUserName'), t('Content'), t('SendDate'), t('SendUserID') == $('UserIDH').value);
    }
}
receive();
setInterval(receive, 5000);
</script>
</body>
</html>
