<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.ProcedureInfo" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>手续登记</title>
</head>
<body>
<form id="myForm" runat="server">
<asp:PlaceHolder id="bsPc" runat="server" />
<input type="hidden" id="nodesnum6" name="nodesnum6" value="0" />
<table id="table6" border="1" cellspacing="0" cellpadding="3">
<tr><th>选择</th><th>手续类型</th><th>办理地点</th><th>办理时间</th><th>转入/转出</th><th>备注</th></tr>
<asp:PlaceHolder id="jsPc" runat="server" />
</table>
<input type="button" value="增加" onclick="addRow6()" /> <input type="button" value="删除所选" onclick="delRow6()" />
<asp:Button id="btnSave" runat="server" Text="保存" CausesValidation="false" />
<asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" />
</form>
<script type="text/javascript">
// 每行的字段名为 type6_行号_字段；tmpArray 为手续类型“名称-值”
var rowindex6 = document.getElementById('nodesnum6').value;
function fPopUpCalendarDlg(f) { var v = prompt('日期(yyyy-MM-dd)', f.value); if (v != null) f.value = v; }
function addRow6() {
    var x = rowindex6, opts = "<option value='0'>---请选择---</option>";
    for (var i = 0; i < tmpArray.length; i++) { var p = tmpArray[i].lastIndexOf('-'); opts += "<option value='" + tmpArray[i].substring(p + 1) + "'>" + tmpArray[i].substring(0, p) + "</option>"; }
    var tr = document.getElementById('table6').insertRow(-1);
    tr.innerHTML = "<td><input type='checkbox' name='check_type6' value=" + x + "></td><td><select name='type6_" + x + "_typeId'>" + opts + "</select></td>"
        + "<td><input name='type6_" + x + "_place'></td><td><input name='type6_" + x + "_dealTime' readonly='true' onclick='fPopUpCalendarDlg(this)'></td>"
        + "<td><select name='type6_" + x + "_inOrOut'><option value='1'>转入</option><option value='2'>转出</option><option value='3'>终结</option><option value='4'>其他</option></select></td>"
        + "<td><input name='type6_" + x + "_remark'></td>";
    rowindex6 = parseInt(x, 10) + 1;
    document.getElementById('nodesnum6').value = rowindex6;
}
function delRow6() {
    var c = document.getElementsByName('check_type6');
    for (var i = c.length - 1; i >= 0; i--) if (c[i].checked) { var tr = c[i].parentNode.parentNode; tr.parentNode.removeChild(tr); }
}
</script>
</body>
</html>
