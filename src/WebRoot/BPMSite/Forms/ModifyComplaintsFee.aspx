<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.Forms.ModifyComplaintsFee" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>投诉费用确认</title><style>body{font:13px sans-serif} td{padding:3px 6px}</style></head>
<body>
<form id="paramForm" runat="server">
<table>
<tbody id="wx">
<tr><td>维修费用 公司承担</td><td><asp:TextBox ID="xtbxFee_WXFee_GSCD" runat="server" /></td><td>施工单位承担</td><td><asp:TextBox ID="xtbxFee_WXFee_SGDWCD" runat="server" /></td></tr>
<tr><td>客户自行承担</td><td><asp:TextBox ID="xtbxFee_WXFee_KHZXCD" runat="server" /></td><td>小计</td><td><asp:TextBox ID="xtbxFee_WXFee_XJ" runat="server" /></td></tr>
</tbody>
<tr><td>赔偿费用 公司承担 赔偿</td><td><asp:TextBox ID="xtbxFee_PCFee_GSCD_PC" runat="server" /></td><td>住宿</td><td><asp:TextBox ID="xtbxFee_PCFee_GSCD_ZS" runat="server" /></td></tr>
<tr><td>其他</td><td><asp:TextBox ID="xtbxFee_PCFee_GSCD_QT" runat="server" /></td><td>小计</td><td><asp:TextBox ID="xtbxFee_PCFee_GSCD_XJ" runat="server" /></td></tr>
<tr><td>施工单位承担 赔偿</td><td><asp:TextBox ID="xtbxFee_PCFee_SGDWCD_PC" runat="server" /></td><td>住宿</td><td><asp:TextBox ID="xtbxFee_PCFee_SGDWCD_ZS" runat="server" /></td></tr>
<tr><td>其他</td><td><asp:TextBox ID="xtbxFee_PCFee_SGDWCD_QT" runat="server" /></td><td>小计</td><td><asp:TextBox ID="xtbxFee_PCFee_SGDWCD_XJ" runat="server" /></td></tr>
<tr><td>合计</td><td><asp:TextBox ID="xtbxFee_HJ" runat="server" /></td><td>支付日期</td><td><asp:TextBox ID="xtbxFee_ZFDate" runat="server" /></td></tr>
</table>
<button type="button" onclick="doSave()">保存</button>
</form>
<script type="text/javascript">
// 投诉处理单(任务 TaskID)的费用确认：保存后关闭
var ids = ['WXFee_GSCD', 'WXFee_SGDWCD', 'WXFee_KHZXCD', 'PCFee_GSCD_PC', 'PCFee_GSCD_ZS', 'PCFee_GSCD_QT', 'PCFee_SGDWCD_PC', 'PCFee_SGDWCD_ZS', 'PCFee_SGDWCD_QT', 'WXFee_XJ', 'PCFee_GSCD_XJ', 'PCFee_SGDWCD_XJ', 'HJ', 'ZFDate'];
if ('<%= IsWXShow %>' == '0') document.getElementById('wx').style.display = 'none';
function doSave() {
    var args = ['<%= TaskID %>'].concat(ids.map(function (i) { return document.getElementById('xtbxFee_' + i).value; }));
    var res = WebRoot.BPMSite.Forms.ModifyComplaintsFee.save.apply(null, args);
    if (unescape(res.value) != '-1') { alert('已保存'); window.close(); } else alert('保存失败');
}
</script>
</body>
</html>
