// 工作流门户页面的公用脚本：任务列表中"状态"链接打开任务状态
function doState(tid) { window.open('/BPMSite/Common/TaskState.aspx?tid=' + tid, '', 'height=600,width=900,scrollbars=yes,resizable=yes'); }
