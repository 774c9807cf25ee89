// 业务页发起工作流：业务号(BusinessCode)设置的流程(Business2BPMList.GetBPMName)，打开所选流程的发起表单(BPMSite/Forms/Post.aspx?pn=)，
// args 为表单的附加参数(如 TombBuyID=)；页面在 /MausoleumManagement/<目录>/ 下
function startBPM(code, args) {
    var rows = eval(unescape(WebRoot.BPMSite.WorkFlow.Business2BPMList.GetBPMName('BusinessCode∝' + code + '§').value)).Rows, i = 0;
    if (!rows.length) { alert('该业务没有设置工作流。'); return; }
    if (rows.length > 1) {
        var s = prompt(rows.map(function (r, n) { return (n + 1) + '.' + r.ProcessName; }).join('\n'), '1');
        if (s == null) return;
        i = Math.max(0, Math.min(rows.length - 1, parseInt(s, 10) - 1 || 0));
    }
    openPage('../../BPMSite/Forms/Post.aspx?pn=' + encodeURIComponent(rows[i].ProcessName) + (args ? '&' + args : ''));
}
