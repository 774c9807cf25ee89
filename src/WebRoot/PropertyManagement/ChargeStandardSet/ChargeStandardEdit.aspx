<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.PropertyManagement.ChargeStandardSet.ChargeStandardEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>收费标准</title>
<style>body { font:13px sans-serif; margin:4px; } td { padding:2px 6px; }</style>
</head>
<body>
<form id="form2" runat="server">
<asp:HiddenField id="hdnID" runat="server" />
<asp:HiddenField id="hdnPrecinctID" runat="server" />
<table>
<tr><td>所属陵园</td><td><asp:TextBox id="txtPrecinctName" runat="server" ReadOnly="true" /></td></tr>
<tr><td>编号</td><td><asp:TextBox id="txtChargeID" runat="server" /></td></tr>
<tr><td>名称</td><td><asp:TextBox id="txtChargeName" runat="server" /></td></tr>
<tr><td>收费项目</td><td><asp:DropDownList id="ddlChargeItem" runat="server" /></td></tr>
<tr><td>单价</td><td><asp:TextBox id="txtPrice" runat="server" /></td></tr>
<tr><td>计价单位</td><td><asp:DropDownList id="ddlPriceUnit" runat="server" /></td></tr>
<tr id="trValid" runat="server"><td>状态</td><td><asp:RadioButtonList id="rblIsValid" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1">有效</asp:ListItem><asp:ListItem Value="0">无效</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>规格</td><td><asp:TextBox id="txtSpecification" runat="server" /></td></tr>
<tr><td>备注</td><td><asp:TextBox id="txtRemark" runat="server" TextMode="MultiLine" /></td></tr>
</table>
<input type="button" value="保存" onclick="save()" /> <input type="button" value="返回" onclick="location = 'ChargeStandardList.aspx'" />
</form>
<script type="text/javascript">
// 保存：把各项拼成 "键∝值§" 串交给 Save，答复为 ({Code,Summary})
function v(id) { return document.getElementById(id).value; }
function save() {
    if (!v('hdnPrecinctID')) { alert('请在左侧选择所属陵园'); return; }
    if (!v('txtChargeID') || !v('txtChargeName')) { alert('请填写编号和名称'); return; }
    var s = '', f = { PrecinctID: v('hdnPrecinctID'), ChargeID: v('txtChargeID'), ChargeName: v('txtChargeName'), ChargeItemID: v('ddlChargeItem'),
        Specification: v('txtSpecification'), PriceUnit: v('ddlPriceUnit'), Price: v('txtPrice'), Remark: v('txtRemark') };
    if (v('hdnID')) {
        f.ID = v('hdnID');
        var valid = document.querySelector('input[name=rblIsValid]:checked');
        f.IsExecuting = valid ? valid.value : '1';
    }
    for (var k in f) s += k + '∝' + f[k].replace(/[∝§]/g, '') + '§';
    var res = WebRoot.PropertyManagement.ChargeStandardSet.ChargeStandardEdit.Save(s);
    if (res.error) { alert(res.error.Message); return; }
    var r = eval(res.value);
    alert(r.Summary);
    if (r.Code > 0) location = 'ChargeStandardList.aspx';
}
</script>
</body>
</html>
