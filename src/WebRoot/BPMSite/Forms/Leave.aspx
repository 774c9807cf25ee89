<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>请假申请</title>
<style>body{font:13px sans-serif} td{padding:3px 6px}</style>
<script type="text/javascript">
// 请假申请表单：发起(?pn=，草稿 &did=)、处理(?tid=&pid=)、查看(?tid=)；数据经 DataProvider.aspx 读取、Post.aspx 提交，
// 附件经 FileUpload/ReceiveFile.aspx 上传，同意与拒绝连同意见经 Post.aspx，其权限检查与移交经 XMLService/CallFunc.aspx
var root = '<%= ResolveUrl("~/") %>';
var q = {}; location.search.substring(1).split('&').forEach(function (p) { var kv = p.split('='); if (kv[0]) q[kv[0]] = decodeURIComponent((kv[1] || '').replace(/\+/g, ' ')); });
var upload = q.did ? '' : newGuid(), fields = ['Title', 'Days', 'Reason'];
function newGuid() { return 'xxxxxxxx-xxxx-4xxx-8xxx-xxxxxxxxxxxx'.replace(/x/g, function () { return (Math.random() * 16 | 0).toString(16); }); }
function esc(s) { return String(s).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;'); }
function send(url, body, type) { var x = new XMLHttpRequest(); x.open('POST', root + url, false); if (type) x.setRequestHeader('Content-Type', type); x.send(body); return x.responseText; }
function provider(param) { return new DOMParser().parseFromString(send('BPMSite/DataProvider.aspx', '<Param>' + param + '</Param>', 'text/xml'), 'text/xml'); }
function load() {
    var mode = q.pid ? 'process' : q.pn ? 'post' : 'read';
    document.getElementById(mode).style.display = '';
    var doc = q.pid ? provider('<Method>GetFormProcessData</Method><PID>' + q.pid + '</PID>') : q.did ? provider('<Method>GetDraftData</Method><DraftID>' + q.did + '</DraftID>')
        : q.tid ? provider('<Method>GetFormReadData</Method><TID>' + q.tid + '</TID>') : null;
    if (doc) fields.forEach(function (f) { var n = doc.querySelector('Leave Data Row ' + f); if (n) document.getElementById(f).value = n.textContent; });
    if (mode != 'post') fields.forEach(function (f) { document.getElementById(f).readOnly = true; });
    if (q.tid) document.getElementById('state').innerHTML = '<a href="' + root + 'BPMSite/Common/TaskState.aspx?tid=' + q.tid + '">任务状态</a>';
    if (q.tid) { var f = document.forms.print; f.action = root + 'BPMSite/Print/PrintForm.aspx'; f.taskid.value = q.tid; f.style.display = ''; }
    listFiles();
}
function listFiles() {
    var doc = provider('<Method>GetAttachments</Method><TaskID>' + (q.tid || '-1') + '</TaskID><DraftID>' + (q.did || '') + '</DraftID><StorePath></StorePath>'), html = '';
    Array.prototype.forEach.call(doc.querySelectorAll('FileName'), function (n) {
        if (n.parentNode.nodeName != 'Row') return;
        html += q.tid ? '<a href="' + root + 'FileUpload/DownloadFile.aspx?md=task&tid=' + q.tid + '&storepath=&file=' + encodeURIComponent(n.textContent) + '">' + esc(n.textContent) + '</a> ' : esc(n.textContent) + ' ';
    });
    document.getElementById('files').innerHTML = html + document.getElementById('uploaded').innerHTML;
}
function uploadFile(input) {
    for (var i = 0; i < input.files.length; i++) {
        var r = send('FileUpload/ReceiveFile.aspx?guid=' + (upload || (upload = newGuid())) + '&storepath=&blockindex=0&filename=' + encodeURIComponent(input.files[i].name), input.files[i]);
        if (r != 'Success') { alert(r); return; }
        document.getElementById('uploaded').innerHTML += esc(input.files[i].name) + ' ';
    }
    input.value = '';
    listFiles();
}
function post(method) {
    var data = '<Leave>' + fields.map(function (f) { return '<' + f + '>' + esc(document.getElementById(f).value) + '</' + f + '>'; }).join('') + '</Leave>';
    var xml = '<XForm><Header><Method>' + method + '</Method><PID>' + (q.pid || '') + '</PID><ProcessName>' + esc(q.pn || '') + '</ProcessName><DraftGuid>' + (q.did || '')
        + '</DraftGuid><UploadFileGuid>' + upload + '</UploadFileGuid><Comment>' + esc(document.getElementById('Comment').value) + '</Comment></Header><FormData>' + data + '</FormData></XForm>';
    var doc = new DOMParser().parseFromString(send('BPMSite/Post.aspx', xml, 'text/xml'), 'text/xml'), result = doc.documentElement;
    if (result.getAttribute('Type') != 'success') { alert(result.textContent); return; }
    var r = doc.querySelector('PostResult').textContent;
    if (r == 'Saved') { q.did = doc.querySelector('Key').textContent; upload = ''; alert('已保存为草稿'); return; }
    alert(method == 'Reject' ? '已拒绝' : q.pid ? '已同意' : '已提交，流水号' + doc.querySelector('SN').textContent); location.href = root + 'BPMSite/TaskList/Default.aspx';
}
function callFunc(body) { return send('BPMSite/XMLService/CallFunc.aspx', body, 'application/x-www-form-urlencoded'); }
// 移交：人员选择框选定的人接手本步骤
function SelMember_Return(idx, accounts, names) {
    var r = callFunc('funcname=taskopt_transfer&sid=' + q.pid + '&to=' + encodeURIComponent(accounts[0]));
    if (r.indexOf('success:') != 0) { alert(r); return; }
    alert('已移交给' + names[0]); location.href = root + 'BPMSite/TaskList/Default.aspx';
}
function approve(reject) {
    var r = callFunc('funcname=taskopt_permcheck&tid=' + q.tid + '&pid=' + q.pid + '&perm=' + (reject ? 'Reject' : 'Approve'));
    if (r.indexOf('success:') != 0) { alert(r); return; }
    post(reject ? 'Reject' : 'Approve');
}
</script>
</head>
<body onload="load()">
<h3>请假申请</h3>
<table>
<tr><td>标题</td><td><input id="Title" size="40" /></td></tr>
<tr><td>天数</td><td><input id="Days" size="5" /></td></tr>
<tr><td>事由</td><td><textarea id="Reason" cols="40" rows="3"></textarea></td></tr>
<tr><td>附件</td><td><span id="files"></span><span id="uploaded" style="display:none"></span></td></tr>
<tr><td>意见</td><td><input id="Comment" size="40" /></td></tr>
</table>
<div id="post" style="display:none"><input type="file" multiple="multiple" onchange="uploadFile(this)" />
<button type="button" onclick="post('Submit')">提交</button> <button type="button" onclick="post('SaveAsDraft')">保存草稿</button></div>
<div id="process" style="display:none"><button type="button" onclick="approve(false)">同意</button> <button type="button" onclick="approve(true)">拒绝</button>
<button type="button" onclick="window.open(root + 'BPMSite/FormSupport/SelUser.aspx?idx=0', 'sel', 'width=600,height=450')">移交</button>
<button type="button" onclick="location.href = root + 'BPMSite/Common/RecedeBackSelStep.aspx?pid=' + q.pid">退回</button>
<button type="button" onclick="location.href = root + 'BPMSite/TaskList/Jump.aspx?tid=' + q.tid + '&sid=' + q.pid">跳转</button></div>
<div id="read" style="display:none"></div>
<div id="state"></div>
<form id="print" method="post" target="_blank" style="display:none"><input type="hidden" name="taskid" /><input type="hidden" name="hdnTemplate" value="" />
<input type="hidden" name="hdnPrintBookmark" value="Title,Days,Reason" /><input type="hidden" name="hdnCommentBookmark" value="审批" /><button type="submit">打印</button></form>
</body>
</html>
