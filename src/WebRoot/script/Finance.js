// 墓园财务页面共用：查询条件、查看合同与洽谈
function financeCondition() {
    var c = '';
    if ($v('sCustomerName')) c += 'C_CustomerName_S_like_' + $v('sCustomerName') + '§';
    if ($v('sContractID')) c += 'A_ContractID_S_like_' + $v('sContractID') + '§';
    return c;
}
function ReadNegotiationDetails(nid) { go('../Sales/NegotiationDetail.aspx?ID=' + nid); }
function doView(id) { go('../Sales/PreBuyDetail.aspx?ID=' + id + '&View=1'); }
function doBuyView(id) { go('../Sales/TombBuyDetail.aspx?ID=' + id + '&Action=view'); }
function doUnCheck(id) { if (confirm('退回该合同？')) { alert(answer(WebRoot.MausoleumManagement.Sales.ContractCheckList.UnCheck(String(id))).text); reload(); } }
function cancelPaid(method, id) { if (confirm('冲销该笔收款？')) { alert(answer(method(String(id))).text); reload(); } }
// 收款页：显示合同、使用人、收费与管理费明细，校验票据，提交 "键∝值§" 收款串
function paymentPage(id, pay, extra) {
    var E = WebRoot.MausoleumManagement.Finance.EarnestPayment, o = record(E.GetSalesInfo(id).value);
    var f = ['ContractID', 'CustomerName', 'HouseName', 'ActualChargeSum', 'EarnestSum', 'PaidEarnestSum', 'PaidChargeSum', 'PaidStatus', 'QuitChargeSum'];
    for (var i = 0; i < f.length; i++) { var e = document.getElementById('s' + f[i]); if (e) e.textContent = o[f[i]] || ''; }
    document.getElementById('sUsers').textContent = unescape(E.GetCustomerUserNameListByNID(o.NegotiationID || '0').value);
    new Grid('charges', E.GetChargeStandardByNID, ['序号', '编号', '名称', '规格', '单位', '数量', '单价', '折扣', '金额', '付款'], 20).load(o.NegotiationID || '0', 1);
    new Grid('maintenance', E.GetMaintenanceInfoByNID, ['序号', '起', '止', '单价', '折扣', '金额', '备注', '付款'], 20).load(o.NegotiationID || '0', 1);
    document.getElementById('BillNo').onchange = function () {
        var r = unescape(E.CheckBillNum($v('BillNo'), document.getElementById('IsReceipt').checked ? '1' : '0').value).split('§');
        document.getElementById('billInfo').textContent = r[0] == '-3' ? '该票据已收 ' + r[1] : '';
    };
    document.getElementById('btnPay').onclick = function () {
        var s = 'TombBuyID∝' + id + '§' + kv(['ChargePaid', 'BillNo', 'SquareTypeID', 'Remark']) + 'IsReceipt∝' + (document.getElementById('IsReceipt').checked ? 1 : 0) + '§' + (extra ? extra() : '');
        var r = answer(pay(s)); alert(r.text); if (r.code == '0') history.back();
    };
    return o;
}
