<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.SystemManager.system.DepartmentAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>部门设置</title>
<style>body { font:13px sans-serif; } td { padding:3px; } .err { color:#c00; }</style>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
</head>
<body>
<form id="myFrom" runat="server">
<input type="hidden" id="ID" runat="server" />
<input type="hidden" id="TypeID" runat="server" />
<input type="hidden" id="IsManage" runat="server" />
<asp:ValidationSummary id="ValidationSummary1" runat="server" CssClass="err" />
<table>
<tr><td>部门编号</td><td><asp:TextBox id="departmentID" runat="server" />
  <asp:RequiredFieldValidator id="vrftxtdepartmentID" runat="server" ControlToValidate="departmentID" ErrorMessage="请输入部门编号" Display="Dynamic" CssClass="err">*</asp:RequiredFieldValidator>
  <asp:RegularExpressionValidator id="RegularExpressionValidator1" runat="server" ControlToValidate="departmentID" ValidationExpression="\d+" ErrorMessage="部门编号必须是数字" Display="Dynamic" CssClass="err">*</asp:RegularExpressionValidator></td></tr>
<tr><td>部门名称</td><td><asp:TextBox id="departmentName" runat="server" />
  <asp:RequiredFieldValidator id="RequiredfieldepartmentName" runat="server" ControlToValidate="departmentName" ErrorMessage="请输入部门名称" Display="Dynamic" CssClass="err">*</asp:RequiredFieldValidator></td></tr>
<tr><td>简称</td><td><asp:TextBox id="deptAbbreviation" runat="server" />
  <asp:RequiredFieldValidator id="RequiredFielddeptAbbreviation" runat="server" ControlToValidate="deptAbbreviation" ErrorMessage="请输入简称" Display="Dynamic" CssClass="err">*</asp:RequiredFieldValidator></td></tr>
<tr><td>负责人</td><td>人员编号 <asp:TextBox id="managerID" runat="server" Width="60" /> <asp:TextBox id="managerName" runat="server" ReadOnly="true" /> <input type="button" value="选择" onclick="selectManager()" />
  <asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="managerID" ErrorMessage="请输入负责人" Display="Dynamic" Enabled="false" CssClass="err">*</asp:RequiredFieldValidator></td></tr>
<tr><td>上级部门</td><td><input type="text" id="txtDepartmentName" runat="server" placeholder="输入名称查找" style="width:300px" /><input type="hidden" id="hidDepartmentID" runat="server" /></td></tr>
<tr><td>类型</td><td>
  <input type="radio" id="TypeID_0" name="rdTypeID" value="0" runat="server" /><label for="TypeID_0">部门</label>
  <input type="radio" id="TypeID_1" name="rdTypeID" value="1" runat="server" /><label for="TypeID_1">公司</label>
  <input type="radio" id="TypeID_2" name="rdTypeID" value="2" runat="server" /><label for="TypeID_2">分公司</label>
  <input type="radio" id="TypeID_3" name="rdTypeID" value="3" runat="server" /><label for="TypeID_3">管理处</label>
  <input type="radio" id="TypeID_4" name="rdTypeID" value="4" runat="server" /><label for="TypeID_4">班组</label>
  <input type="radio" id="TypeID_5" name="rdTypeID" value="5" runat="server" /><label for="TypeID_5">其他</label></td></tr>
<tr><td>部门性质</td><td><asp:RadioButtonList id="KindID" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></td></tr>
<tr><td>部门级别</td><td><select id="LevelID" runat="server"></select></td></tr>
<tr><td>管理单位</td><td>
  <input type="radio" id="IsManage_0" name="rdIsManage" value="1" runat="server" /><label for="IsManage_0">是</label>
  <input type="radio" id="IsManage_1" name="rdIsManage" value="0" runat="server" /><label for="IsManage_1">否</label></td></tr>
<tr><td>NC编码</td><td><asp:TextBox id="NCCode" runat="server" /></td></tr>
<tr><td>排序</td><td><asp:TextBox id="OrderID" runat="server" Width="60" />
  <asp:RequiredFieldValidator id="Requiredfieldvalidator2" runat="server" ControlToValidate="OrderID" ErrorMessage="请输入排序" Display="Dynamic" CssClass="err">*</asp:RequiredFieldValidator></td></tr>
<tr><td>全称</td><td><asp:TextBox id="AncestorName" runat="server" Width="300" placeholder="空为按上级部门生成" /></td></tr>
<tr><td>定编人数</td><td><asp:TextBox id="fixedPersons" runat="server" Width="60" /></td></tr>
<tr><td>备注</td><td><asp:TextBox id="remark" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
</table>
<asp:Button id="btnAdd" runat="server" Text="新增下级" OnClick="btnAdd_Click" CausesValidation="false" />
<input type="button" id="btnSave" runat="server" value="保存" onclick="save()" />
<input type="button" id="btnEdit" runat="server" value="保存修改" onclick="save()" />
<input type="button" id="btnDelete" runat="server" value="删除" onclick="del()" />
<input type="button" id="btnStatus" runat="server" value="停用" onclick="setStatus()" />
<asp:Button id="btnPower" runat="server" Text="人员权限" OnClick="btnPower_Click" CausesValidation="false" />
<asp:Button id="btnSyn" runat="server" Text="从OA同步部门和人员" OnClick="btnSyn_Click" CausesValidation="false" />
<input type="button" id="btnBack" runat="server" value="返回" onclick="history.back()" />
</form>
<script type="text/javascript">
var page = WebRoot.OfficeManagement.SystemManager.system.DepartmentAdd;
function el(id) { return document.getElementById(id); }
function val(id) { return el(id) ? el(id).value.replace(/[§∝]/g, '').replace(/^\s+|\s+$/g, '') : ''; }
function checkedValue(name) {
    var r = document.getElementsByName(name);
    for (var i = 0; i < r.length; i++) if (r[i].checked) return r[i].value;
    return '';
}
function reloadTree() { if (parent.left) parent.left.location = '../../tree/departmentTree.aspx'; }
function answer(res) {
    if (res.error) { alert(res.error.Message); return null; }
    return eval(unescape(res.value));
}
function save() {
    if (!Page_ClientValidate()) return;
    if (val('txtDepartmentName') && !val('hidDepartmentID')) { alert('请从查找结果中选择上级部门！'); return; }
    var s = '@ID∝' + val('ID') + '§@DepartmentID∝' + val('departmentID') + '§@DepartmentName∝' + val('departmentName')
        + '§@deptAbbreviation∝' + val('deptAbbreviation') + '§@UserID∝' + val('managerID')
        + '§@FatherDepartmentID∝' + (val('txtDepartmentName') ? val('hidDepartmentID') : '0')
        + '§@TypeID∝' + (checkedValue('rdTypeID') || '0') + '§@KindID∝' + checkedValue('KindID') + '§@LevelID∝' + val('LevelID')
        + '§@IsManage∝' + (checkedValue('rdIsManage') || '0') + '§@NCCode∝' + val('NCCode') + '§@OrderID∝' + val('OrderID')
        + '§@fixedPersons∝' + val('fixedPersons') + '§@Remark∝' + val('remark') + '§';
    if (el('AncestorName').value != el('AncestorName').defaultValue) s += '@AncestorName∝' + val('AncestorName') + '§';
    var rc = answer(page.Save(s));
    if (!rc) return;
    if (rc.Code < 0) { alert(rc.Summary); return; }
    alert('保存成功！');
    reloadTree();
    location = 'DepartmentAdd.aspx?departmentid=' + rc.Summary;
}
function del() {
    if (!confirm('确定删除此部门(连同其下级部门)吗？')) return;
    var rc = answer(page.Del(parseInt(val('ID'), 10)));
    if (!rc) return;
    if (rc.code < 0) { alert(rc.remark); return; }
    alert('删除成功！');
    reloadTree();
    location = 'DepartmentAdd.aspx';
}
function setStatus() {
    var v = el('btnStatus').value;
    var rc = answer(page.Status('@DepartmentID∝' + val('departmentID') + '§@Status∝' + (v == '启用' ? '1' : '0') + '§'));
    if (!rc) return;
    alert(v + (rc.Code > 0 ? '成功' : '失败：' + rc.Summary));
    reloadTree();
    location = 'DepartmentAdd.aspx?departmentid=' + val('departmentID');
}
// 负责人从人员选择(UserSelectMone)中取第一个人员
function selectManager() {
    window.setSelectedUsers = function (ids, names) { el('managerID').value = ids.split(',')[0]; el('managerName').value = names.split(',')[0]; };
    window.open('../../../publicInfo/OfficeManagement/ShowSelect/UserSelectMone.aspx', 'userSelect', 'width=820,height=520');
}
DepartmentLookup('txtDepartmentName', 'hidDepartmentID');
</script>
</body>
</html>
