// 施工与落葬各列表页共用(另需 Sales.js)：下拉框、导出、查看合同与流程任务
// rows 为 Data2Json 的行；首项为"全部"
function fillSelect(id, json, valueField, textField) {
    var rows = json ? JSON.parse(json) : [], h = '<option value="">全部</option>';
    for (var i = 0; i < rows.length; i++) h += '<option value="' + rows[i][valueField] + '">' + rows[i][textField] + '</option>';
    $s(id).innerHTML = h;
}
// 页面以 ?toexcel=1&Condition= 导出，页面对已解码的条件再做一次 UrlDecode
function exportExcel(page, condition) {
    location.href = page + '?toexcel=1&Condition=' + encodeURIComponent(encodeURIComponent(condition));
}
function doTombBuyView(id) { openPage('../Sales/TombBuyDetail.aspx?ID=' + id + '&Action=view'); }
// 施工与落葬单在工作流中办理，查看即打开任务的表单
function doView(taskId) { openPage('../../BPMSite/Forms/Read.aspx?tid=' + taskId); }
