<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.SystemManager.system.UserEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>操作员</title>
<style>
table.f td { padding:3px 6px; vertical-align:top; } table.f td.l { text-align:right; white-space:nowrap; }
#depList { position:absolute; background:#fff; border:1px solid #888; display:none; max-height:200px; overflow:auto; }
#depList div { cursor:pointer; padding:2px 6px; } #depList div:hover { background:#dde6f0; }
label { margin-right:10px; white-space:nowrap; } .hid { display:none; }
</style>
</head>
<body>
<form id="FlowListFrom" runat="server">
<asp:Panel id="handlePanel" runat="server"><asp:Label id="handlePanelLabel" runat="server" Text="操作员信息" /></asp:Panel>
<input type="hidden" id="userid" runat="server" />
<input type="text" id="escapeUserName" runat="server" class="hid" />
<table class="f">
<tr><td class="l"><asp:Label id="userNameLab" runat="server" Text="姓名" /></td>
<td><asp:TextBox id="userName" runat="server" /><asp:RequiredFieldValidator id="vrftxtflowName" runat="server" ControlToValidate="userName" ErrorMessage="请输入姓名" /></td>
<td class="l"><asp:Label id="accountLab" runat="server" Text="帐号" /></td>
<td><asp:TextBox id="account" runat="server" /><asp:RequiredFieldValidator id="Requiredfieldvalidator2" runat="server" ControlToValidate="account" Enabled="false" /></td></tr>
<tr><td class="l"><asp:Label id="postTitleLab" runat="server" Text="身份证号" /></td><td><asp:TextBox id="postTitle" runat="server" /></td>
<td class="l">坐席工号</td><td><asp:TextBox id="AgentID" runat="server" /></td></tr>
<tr><td class="l">第三方系统帐号</td><td><asp:TextBox id="AccountForThirdSystem" runat="server" /></td>
<td class="l"><asp:Label id="passwordLab" runat="server" Text="密码" /></td>
<td><asp:Panel id="pnPassWord" runat="server"><asp:TextBox id="password" runat="server" TextMode="Password" /><asp:RequiredFieldValidator id="Requiredfieldvalidator3" runat="server" ControlToValidate="password" Enabled="false" /> 6 位以上字母与数字</asp:Panel></td></tr>
<tr><td class="l"><asp:Label id="departmentIdLab" runat="server" Text="所在部门" /></td>
<td><asp:TextBox id="txtDepartmentName" runat="server" autocomplete="off" onkeyup="findDep(this.value)" /><img id="chiDep" runat="server" src="../../../images/icon/s.gif" alt="查找" title="按名称查找部门" onclick="findDep(document.getElementById('txtDepartmentName').value)" />
<asp:TextBox id="hidDepartmentID" runat="server" CssClass="hid" /><asp:RequiredFieldValidator id="Requiredfieldvalidator12" runat="server" ControlToValidate="txtDepartmentName" ErrorMessage="请选择部门" />
<div id="depList"></div></td>
<td class="l"><asp:Label id="roleIDLab" runat="server" Text="角色" /></td>
<td><input type="hidden" id="hidRolesID" runat="server" /><input type="hidden" id="hidRolesName" runat="server" />
<input type="text" id="RolesName" runat="server" readonly="readonly" size="30" /> 编号：<asp:TextBox id="RolesID" runat="server" Width="80" />
<img id="chiRole" runat="server" src="../../../images/icon/s.gif" alt="选择" onclick="selectRole(RolesID,RolesName,'');" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="RolesID" Enabled="false" /></td></tr>
<tr><td class="l"><asp:Label id="userStatusLab" runat="server" Text="状态" /></td><td><asp:DropDownList id="userStatus" runat="server" /></td>
<td class="l"><asp:Label id="Label3" runat="server" Text="有效期" /></td>
<td><asp:TextBox id="validityDate" runat="server" placeholder="yyyy-mm-dd" /><asp:CompareValidator id="Comparevalidator2" runat="server" ControlToValidate="validityDate" Operator="DataTypeCheck" Type="Date" ErrorMessage="日期无效" /></td></tr>
<tr><td class="l"><asp:Label id="Label4" runat="server" Text="直属领导" /></td>
<td><input type="hidden" id="hidDirectSupervisorName" runat="server" /><input type="hidden" id="hidDirectSupervisorUserID" runat="server" />
<asp:TextBox id="DirectSupervisorName" runat="server" ReadOnly="true" /><input type="hidden" id="DirectSupervisorUserID" runat="server" />
<input type="button" value="选择" onclick="selectUsers('DirectSupervisorName','DirectSupervisorUserID',true,'UserSelectMoreGreen.aspx?')" /></td>
<td class="l"><asp:Label id="underlingLab" runat="server" Text="我的下属" /></td>
<td><asp:TextBox id="underling" runat="server" ReadOnly="true" /><input type="hidden" id="toUserID" runat="server" />
<input type="button" value="选择" onclick="selectUsers('underling','toUserID',false,'UserSelectMore.aspx?')" /></td></tr>
<tr><td class="l"><asp:Label id="Label1" runat="server" Text="查看部门" /></td>
<td><input type="hidden" id="hiddepartmentsName" runat="server" /><input type="hidden" id="hiddepartmentsID" runat="server" />
<asp:TextBox id="departmentsName" runat="server" ReadOnly="true" /><input type="hidden" id="departmentsID" runat="server" />
<input type="button" value="选择" onclick="selectDepartments('departmentsName','departmentsID')" /></td>
<td class="l"><asp:Label id="Label2" runat="server" Text="管理部门" /></td>
<td><input type="hidden" id="hidmanageDepartmentsName" runat="server" /><input type="hidden" id="hidmanageDepartmentsID" runat="server" />
<asp:TextBox id="manageDepartmentsName" runat="server" ReadOnly="true" /><input type="hidden" id="manageDepartmentsID" runat="server" />
<input type="button" value="选择" onclick="selectDepartments('manageDepartmentsName','manageDepartmentsID')" /></td></tr>
<tr><td class="l"><asp:Label id="Label5" runat="server" Text="发文部门" /></td>
<td><input type="hidden" id="hidDocDepartmentsName" runat="server" /><input type="hidden" id="hidDocDepartmentsID" runat="server" />
<asp:TextBox id="DocDepartmentsName" runat="server" ReadOnly="true" /><input type="hidden" id="DocDepartmentsID" runat="server" />
<input type="button" value="选择" onclick="selectDepartments('DocDepartmentsName','DocDepartmentsID')" /></td>
<td class="l">培训班</td>
<td><asp:Panel id="pnlClass" runat="server"><asp:Label id="Label7" runat="server" /><asp:TextBox id="txtClassName" runat="server" ReadOnly="true" /><input type="hidden" id="hidClassId" runat="server" /></asp:Panel></td></tr>
</table>
<asp:Panel id="pnBusiness" runat="server">管理职位：<input type="hidden" id="hidtxtManageBusinessID" runat="server" /><input type="hidden" id="hidhidManageBusinessID" runat="server" />
<textarea id="txtManageBusinessID" runat="server" rows="1" cols="40" readonly="readonly"></textarea><input type="hidden" id="hidManageBusinessID" runat="server" /></asp:Panel>
<asp:Panel id="pnPowerRole" runat="server">管理角色：<input type="hidden" id="hidPowerRoleName" runat="server" /><input type="hidden" id="hidPowerRoleID" runat="server" />
<textarea id="PowerRoleName" runat="server" rows="1" cols="40" readonly="readonly"></textarea><input type="hidden" id="PowerRoleID" runat="server" />
<input type="button" value="选择" onclick="selectRole(PowerRoleID,PowerRoleName,'')" /></asp:Panel>
<asp:Panel id="pnPostType" runat="server">岗位类别：<textarea id="PostTypeName" runat="server" rows="1" cols="40" readonly="readonly"></textarea><input type="hidden" id="hidPostType" runat="server" /></asp:Panel>
<asp:Panel id="pnSpecialFunction" runat="server"><fieldset><legend><asp:Label id="Label6" runat="server" Text="特殊权限" /></legend>
<input type="hidden" id="hidSpecialFunctionID" runat="server" /><input type="hidden" id="hidSpecialFunctionName" runat="server" />
<label><input type="checkbox" id="cb1" runat="server" />录入减免金额</label>
<label><input type="checkbox" id="cb2" runat="server" />预收款结转</label>
<label><input type="checkbox" id="cb3" runat="server" />修改开票人</label>
<label><input type="checkbox" id="cb8" runat="server" />手机短信管理</label>
<label><input type="checkbox" id="cb201" runat="server" />只能查看下属签订的合同</label>
<label><input type="checkbox" id="cb5" runat="server" />新增票据打印元素</label>
<label><input type="checkbox" id="cb6" runat="server" />修改票据打印元素</label>
<label><input type="checkbox" id="cb7" runat="server" />删除票据打印元素</label>
<label><input type="checkbox" id="cb4" runat="server" />保存票据打印设置</label>
<label><input type="checkbox" id="cb301" runat="server" />修改票据打印元素-业主姓名</label>
<label><input type="checkbox" id="cb302" runat="server" />修改票据打印元素-备注</label>
<label><input type="checkbox" id="cb303" runat="server" />禁止修改票据打印元素-合计金额</label>
<label><input type="checkbox" id="cb311" runat="server" />票据打印-合并预收款收入和缴款金额</label>
<label><input type="checkbox" id="cb9" runat="server" />明细交账</label>
<label><input type="checkbox" id="cb10" runat="server" />明细反交账</label>
<label><input type="checkbox" id="cb11" runat="server" />实收补缴</label>
<label><input type="checkbox" id="cb12" runat="server" />可以销别人的账</label>
<label><input type="checkbox" id="cb13" runat="server" />新建短信时是否显示学员选择按钮</label>
<label><input type="checkbox" id="cb401" runat="server" />客服记事管理所有记事权限</label>
<label><input type="checkbox" id="cb410" runat="server" />修改工作流程表单</label>
<label><input type="checkbox" id="cb420" runat="server" />修改交账日期</label>
<label><input type="checkbox" id="cb421" runat="server" />不能修改缴款日期</label>
<label><input type="checkbox" id="cb423" runat="server" />缴款时修改应收金额</label>
<label><input type="checkbox" id="cb425" runat="server" />不允许预收款划转</label>
<label><input type="checkbox" id="cb14" runat="server" />修改装修批准日期(客户管理-装修管理)</label>
<label><input type="checkbox" id="cb9502" runat="server" />有问必答管理</label>
<label><input type="checkbox" id="cb15" runat="server" />内部邮件发送给所有人</label>
<div>优惠类型：<asp:CheckBoxList id="DiscountType" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal" /></div>
<div>卫星权限：<asp:CheckBoxList id="Satellite" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal" /></div>
<asp:Panel id="pn17" runat="server"><label><input type="checkbox" id="cb17" runat="server" />修改员工姓名和身份证</label></asp:Panel>
<label><input type="checkbox" id="cb18" runat="server" />文档中心删除权限</label>
<label><input type="checkbox" id="cb16" runat="server" />查看所有会员（会员管理－会员管理）</label>
<label><input type="checkbox" id="ucb01" runat="server" />锁定员工自定义桌面</label>
</fieldset></asp:Panel>
<p><asp:Button id="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" /> <input type="button" id="btnBack" runat="server" value="返回" causesvalidation="false" onserverclick="btnBack_Click" /></p>
</form>
<script type="text/javascript">
function $(id) { return document.getElementById(id); }
// 部门按名称模糊查找(DepartmentTree.List)，点选后填入所在部门
function findDep(v) {
    var box = $('depList');
    if (!v) { box.style.display = 'none'; return; }
    var res = WebRoot.SystemManager.system.DepartmentTree.List(v + '|0');
    if (res.error) return;
    var items = new DOMParser().parseFromString(res.value, 'text/xml').getElementsByTagName('Item'), html = [];
    for (var i = 0; i < items.length; i++)
        html.push('<div data-id="' + items[i].getElementsByTagName('value')[0].textContent + '">' + items[i].getElementsByTagName('text')[0].textContent.replace(/^\n|\n$/g, '') + '</div>');
    box.innerHTML = html.join('') || '<div>没有该部门</div>';
    box.style.display = 'block';
    var rows = box.getElementsByTagName('div');
    for (var k = 0; k < rows.length; k++) rows[k].onclick = function () {
        if (!this.getAttribute('data-id')) return;
        $('hidDepartmentID').value = this.getAttribute('data-id');
        $('txtDepartmentName').value = this.textContent;
        box.style.display = 'none';
    };
}
// 人员选择(直属领导 UserSelectMoreGreen，我的下属 UserSelectMore)：选中的人员填入姓名框与编号框，single 时只取第一个
function selectUsers(nameId, idId, single, picker) {
    window.setSelectedUsers = function (ids, names) {
        ids = ids.replace(/,$/, ''); names = names.replace(/,$/, '');
        if (single) { ids = ids.split(',')[0]; names = names.split(',')[0]; }
        $(idId).value = ids; $(nameId).value = names;
    };
    window.open('../../../publicInfo/OfficeManagement/ShowSelect/' + picker + 'username=' + encodeURIComponent($(nameId).value) + '&uservalue=' + encodeURIComponent($(idId).value), 'userSelect', 'width=820,height=520');
}
// 部门选择(DepartmentSelect)：选中的部门填入名称框与编号框
function selectDepartments(nameId, idId) {
    window.DepartmentSelected = function (ids, names) { $(idId).value = ids; $(nameId).value = names; };
    window.open('../../../publicInfo/OfficeManagement/ShowSelect/DepartmentSelect.aspx', 'depSelect', 'width=620,height=460');
}
// 角色选择(RoleSelect)：选中的角色填入编号框与名称框
function selectRole(idBox, nameBox, power) {
    window.selectRoleBack = function (ids, names) { idBox.value = ids; nameBox.value = names; };
    window.open('../../../publicInfo/OfficeManagement/ShowSelect/RoleSelect.aspx?RoleID=' + encodeURIComponent(idBox.value) + '&RoleName=' + encodeURIComponent(nameBox.value) + power, 'roleSelect', 'width=620,height=460');
}
</script>
</body>
</html>
