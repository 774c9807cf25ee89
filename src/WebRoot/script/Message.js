// 短信通知(系统参数 70208005 启用时)：页面保存后在 onload 时调用 Message.Send(收件人数)，
// 逐个收件人调用 SendDocument.Send 发送 MessageContent 的内容，完成后调用页面的 MessageDone()
var Message = {
    Send: function (count) {
        var send = WebRoot.OfficeManagement.RoutinelyManager.Document.SendDocument.Send, content = document.getElementById('MessageContent').value;
        for (var i = 1; i <= count; i++) send(i, content);
        alert('发送成功！');
        if (window.MessageDone) MessageDone();
    }
};
