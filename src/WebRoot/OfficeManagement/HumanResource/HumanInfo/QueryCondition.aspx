<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.QueryCondition" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>高级查询</title>
<style>body { font:13px sans-serif; } td { padding:2px 4px; } #columns label { display:inline-block; width:110px; }</style>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
</head>
<body>
<form id="paramForm" runat="server">
<table>
<tr><td>姓名</td><td><asp:TextBox id="a_username_l" runat="server" /></td>
    <td>性别</td><td><asp:DropDownList id="a_sex_e" runat="server" /></td>
    <td>状态</td><td><asp:CheckBoxList id="a_isdifficulty_i" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="-1">新员工</asp:ListItem><asp:ListItem Value="1">试用</asp:ListItem><asp:ListItem Value="2">正式</asp:ListItem><asp:ListItem Value="3">离职</asp:ListItem></asp:CheckBoxList></td></tr>
<tr><td>部门</td><td><input type="text" id="deptName" /><input type="hidden" id="a_departmentId_ee" runat="server" /></td>
    <td>岗位</td><td><input type="text" id="postNames" readonly="readonly" /><input type="hidden" id="a_Post_i" runat="server" /> <input type="button" value="选择" onclick="pickPost()" /></td>
    <td>学历</td><td><input type="text" id="eduNames" readonly="readonly" /><input type="hidden" id="a_eduLevel_i" runat="server" /> <input type="button" value="选择" onclick="pickEdu()" /></td></tr>
<tr><td>职务</td><td><asp:DropDownList id="a_BusinessID_e" runat="server" /><input type="hidden" id="a_Business_i" runat="server" /></td>
    <td>薪资级别</td><td><input type="hidden" id="a_SalaryLevel_i" runat="server" /><img id="imgSalaryLevel" runat="server" alt="" /></td>
    <td>政治面貌</td><td><asp:DropDownList id="a_polity_e" runat="server" /></td></tr>
<tr><td>用工型态</td><td><asp:DropDownList id="a_worktype_e" runat="server" /></td>
    <td>用人方式</td><td><asp:DropDownList id="a_userType_e" runat="server" /></td>
    <td>财务类型</td><td><asp:DropDownList id="a_bankType_e" runat="server" /></td></tr>
<tr><td>工资卡号为空</td><td><asp:DropDownList id="a_bankcode_n" runat="server" /></td>
    <td>合同签署公司</td><td><asp:DropDownList id="a_WorkCompany_e" runat="server" /> <label><input type="checkbox" id="a_WorkCompany_nwc" runat="server" />无劳务公司</label></td>
    <td>计划生育</td><td><asp:DropDownList id="a_FertilityPlanning_e" runat="server" /></td></tr>
<tr><td>退伍军人</td><td><asp:DropDownList id="a_isVeteran_ni_Null_2" runat="server" /></td>
    <td>工会会员</td><td><asp:DropDownList id="a_isClub_ni_Null_2" runat="server" /></td>
    <td>入会日期</td><td><asp:TextBox id="a_JoinClubDate_f" runat="server" Width="90" /> 至 <asp:TextBox id="a_JoinClubDate_t" runat="server" Width="90" /></td></tr>
<tr><td>籍贯</td><td><asp:TextBox id="a_homePlace_l" runat="server" /></td>
    <td>户籍</td><td colspan="3"><select id="a_State_e" runat="server" onchange="area('a_State_e','a_City_e')"></select> <select id="a_City_e" runat="server" onchange="area('a_City_e','a_County_e')"></select> <select id="a_County_e" runat="server"></select></td></tr>
<tr><td>入职日期</td><td><asp:TextBox id="a_workDate_f" runat="server" Width="90" /> 至 <asp:TextBox id="a_workDate_t" runat="server" Width="90" /></td>
    <td>转正日期</td><td><asp:TextBox id="a_BeginWorkDate_f" runat="server" Width="90" /> 至 <asp:TextBox id="a_BeginWorkDate_t" runat="server" Width="90" /></td>
    <td>任职日期</td><td><asp:TextBox id="a_BusinessDate_f" runat="server" Width="90" /> 至 <asp:TextBox id="a_BusinessDate_t" runat="server" Width="90" /></td></tr>
<tr><td>出生日期</td><td><asp:TextBox id="a_birthday_f" runat="server" Width="90" /> 至 <asp:TextBox id="a_birthday_t" runat="server" Width="90" /></td>
    <td>生日(月-日)</td><td><asp:TextBox id="a_birthday_ff" runat="server" Width="50" /> 至 <asp:TextBox id="a_birthday_tt" runat="server" Width="50" /></td>
    <td>离职日期</td><td><asp:TextBox id="a_Children_f" runat="server" Width="90" /> 至 <asp:TextBox id="a_Children_t" runat="server" Width="90" /></td></tr>
<tr><td>工牌结算</td><td><asp:DropDownList id="cd_IsCancleWorkNo_e" runat="server" /></td>
    <td>离职原因</td><td><asp:TextBox id="cd_DimissionReason_l" runat="server" /></td>
    <td>薪资截止日</td><td><asp:TextBox id="cd_SalaryEndDate_f" runat="server" Width="90" /> 至 <asp:TextBox id="cd_SalaryEndDate_t" runat="server" Width="90" /></td></tr>
<tr><td>合同开始</td><td><asp:TextBox id="hc_BeginDate_f" runat="server" Width="90" /> 至 <asp:TextBox id="hc_BeginDate_t" runat="server" Width="90" /></td>
    <td>合同到期</td><td><asp:TextBox id="hc_EndDate_f" runat="server" Width="90" /> 至 <asp:TextBox id="hc_EndDate_t" runat="server" Width="90" /></td>
    <td><input type="hidden" id="a_postType_i" runat="server" /><input type="hidden" id="a_teachDutyClass_i" runat="server" /><input type="hidden" id="a_residenceType_i" runat="server" /></td></tr>
</table>
</form>
显示列：<span id="columns"></span> <input type="button" value="保存显示列" onclick="saveColumns()" /><br />
<input type="button" id="btnSearch" value="查询" onclick="search()" /> <input type="button" value="重置" onclick="location.reload()" />
<script type="text/javascript">
var page = WebRoot.OfficeManagement.HumanResource.HumanInfo.QueryCondition;
function $(id) { return document.getElementById(id); }
// 字典下拉框前加“不限”(空值不作条件)
var sels = document.querySelectorAll('#paramForm select');
for (var i = 0; i < sels.length; i++) if (!/_(State|City|County)_/.test(sels[i].id)) { sels[i].options.add(new Option('--不限--', ''), 0); sels[i].selectedIndex = 0; }
function area(from, to) {
    var items = eval(unescape(page.GetArea($(from).value).value)).Item, s = $(to);
    s.options.length = 0; s.options.add(new Option('---请选择---', '0')); s.disabled = false;
    for (var i = 0; i < items.length; i++) s.options.add(new Option(items[i].AreaName, items[i].AreaCode));
}
var cols = eval(unescape(page.GetColumns().value));
for (var i = 0; i < cols.length; i++)
    $('columns').innerHTML += '<label><input type="checkbox" name="col" value="' + cols[i].ColumnEN + '"' + (cols[i].IsShow > 0 ? ' checked' : '') + ' />' + cols[i].ColumnCN + '</label>';
function saveColumns() {
    var s = 'MenuID\u221d10400520\u00a7', c = document.getElementsByName('col');
    for (var i = 0; i < c.length; i++) s += c[i].value + '\u221d' + (c[i].checked ? 1 : 0) + '\u00a7';
    var r = eval(unescape(page.Save(s).value));
    alert(r.Summary);
}
// 条件为 "字段=值|"：字段名 别名_列_运算(e 等于、l 包含、f/t 起止、ee 部门及下级、i 列表、n 为空、ni 是否、ff/tt 月-日、nwc 无劳务公司)
function params() {
    var p = '', els = $('paramForm').elements, multi = {};
    for (var i = 0; i < els.length; i++) {
        var e = els[i], name = e.name || '';
        var m = name.match(/^(a_isdifficulty_i)\$\d+$/);
        if (m) { if (e.checked) multi[m[1]] = (multi[m[1]] ? multi[m[1]] + ',' : '') + e.value; continue; }
        if (!/^(a|cd|hc)_\w+$/.test(name) || e.value == '' || (e.type == 'checkbox' && !e.checked)) continue;
        if (/_(State|City|County)_e$/.test(name) && e.value == '0') continue;
        p += name + '=' + e.value.replace(/[|=]/g, '') + '|';
    }
    for (var k in multi) p += k + '=' + multi[k] + '|';
    return p;
}
function results() {
    var r = '', c = document.getElementsByName('col');
    for (var i = 0; i < c.length; i++) r += c[i].value + '=' + (c[i].checked ? 1 : 0) + '|';
    return r;
}
function search() { location = 'QueryResult.aspx?params=' + encodeURIComponent(params()) + '&results=' + encodeURIComponent(results()); }
function pickPost() { window.open('../../../PublicInfo/OfficeManagement/HumanResource/Training/PostMore.aspx', 'postMore', 'width=520,height=380'); }
window.PostSelected = function (ids, names) { $('a_Post_i').value = ids; $('postNames').value = names; };
function pickEdu() { window.open('../../../PublicInfo/OfficeManagement/ShowSelect/EducationMore.aspx', 'eduMore', 'width=520,height=380'); }
window.EducationSelected = function (ids, names) { $('a_eduLevel_i').value = ids; $('eduNames').value = names; };
DepartmentLookup('deptName', 'a_departmentId_ee');
</script>
</body>
</html>
