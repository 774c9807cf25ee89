<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.DeptChangeEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改变动</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<script type="text/javascript" src="../MonthClosing/CloseMonth.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
<script type="text/javascript">function doLoad(u){ location="DeptChangeList.aspx?userid="+u; }</script>
</head>
<body>
<form id="myForm" runat="server">
<div><asp:Label id="Label1" runat="server" Text="" /></div>
<div><asp:Button id="btnSave" runat="server" Text="保存" CausesValidation="false" OnClick="btnSave_Click" OnClientClick="return CloseMonth(['ForceDate'])" /></div>
<div><asp:Button id="btnBack" runat="server" Text="返回" CausesValidation="false" OnClick="btnBack_Click" /></div>
<div><asp:Label id="Label8" runat="server" Text="" /></div>
<div>变动类型 <asp:DropDownList id="ChangeTypeID" runat="server" /></div>
<div><asp:Label id="Label4" runat="server" Text="" /></div>
<div>原部门 <asp:DropDownList id="nowDepartmentID" runat="server" /></div>
<div><asp:Label id="Label5" runat="server" Text="" /></div>
<div>原岗位 <asp:DropDownList id="nowPost" runat="server" /></div>
<div><asp:Label id="Label6" runat="server" Text="" /></div>
<div>原职位 <asp:DropDownList id="nowBusiness" runat="server" /></div>
<div><asp:Label id="perLevelLab" runat="server" Text="原薪资级别" /></div>
<div>原薪资级别 <asp:DropDownList id="nowSalaryLevel" runat="server" /></div>
<div><table><tr id="Type2L1" runat="server"><td></td></tr></table></div>
<div><table><tr id="Type2L2" runat="server"><td></td></tr></table></div>
<div><asp:Label id="Label9" runat="server" Text="" /></div>
<div>需签合同 <asp:CheckBox id="isToContract" runat="server" /></div>
<div><table><tr id="Kind" runat="server"><td></td></tr></table></div>
<div>变动属性 <asp:DropDownList id="ChangeKindID" runat="server" /></div>
<div><span id="chkChangeKindID" runat="server"></span></div>
<div><table><tr id="KindLine" runat="server"><td></td></tr></table></div>
<div><asp:Label id="ForceDateLab" runat="server" Text="生效日期" /></div>
<div><asp:TextBox id="ForceDate" runat="server" /></div>
<div><table><tr id="NL1" runat="server"><td></td></tr></table></div>
<div><table><tr id="N1" runat="server"><td></td></tr></table></div>
<div>部门 <input type="text" id="txtNewDepartmentName" runat="server" /></div>
<input type="hidden" id="hidNewDepartmentID" runat="server" />
<div><table><tr id="NL2" runat="server"><td></td></tr></table></div>
<div><table><tr id="N2" runat="server"><td></td></tr></table></div>
<div><asp:Label id="Label2" runat="server" Text="" /></div>
<div>新岗位 <asp:DropDownList id="newPost" runat="server" /></div>
<div><table><tr id="NL3" runat="server"><td></td></tr></table></div>
<div><table><tr id="N3" runat="server"><td></td></tr></table></div>
<div><asp:Label id="Label7" runat="server" Text="" /></div>
<div>新职位 <asp:DropDownList id="newBusiness" runat="server" /></div>
<div><table><tr id="NL4" runat="server"><td></td></tr></table></div>
<div><table><tr id="N4" runat="server"><td></td></tr></table></div>
<div><asp:Label id="nowLevelLab" runat="server" Text="转正后薪资级别" /></div>
<div>新薪资级别 <asp:DropDownList id="newSaleryLevel" runat="server" /></div>
<div><table><tr id="NL5" runat="server"><td></td></tr></table></div>
<div><table><tr id="N5" runat="server"><td></td></tr></table></div>
<div><asp:Label id="fireTypeLab" runat="server" Text="离职类型" /></div>
<div><asp:DropDownList id="fireType" runat="server" /></div>
<div><table><tr id="NL6" runat="server"><td></td></tr></table></div>
<div><table><tr id="N6" runat="server"><td></td></tr></table></div>
<div><asp:Label id="Label3" runat="server" Text="" /></div>
<div>参保/退保 <asp:DropDownList id="issuranceInfo" runat="server" /></div>
<div><table><tr id="NL7" runat="server"><td></td></tr></table></div>
<div><table><tr id="N7" runat="server"><td></td></tr></table></div>
<div><asp:Label id="Label10" runat="server" Text="" /></div>
<div>最后工作日 <asp:TextBox id="salaryEndDate" runat="server" /></div>
<div><table><tr id="T4SL" runat="server"><td></td></tr></table></div>
<div><table><tr id="T4S" runat="server"><td></td></tr></table></div>
<div>结算工资 <input type="checkbox" id="IsSalary" runat="server" /></div>
<div><table><tr id="T4SalaryMoneyL" runat="server"><td></td></tr></table></div>
<div><table><tr id="T4SalaryMoney" runat="server"><td></td></tr></table></div>
<div>结算工资金额 <input type="text" id="SalaryMoney" runat="server" /></div>
<div><table><tr id="FL8" runat="server"><td></td></tr></table></div>
<div><table><tr id="F8" runat="server"><td></td></tr></table></div>
<div><asp:Label id="Label11" runat="server" Text="" /></div>
<div>员工状态 <asp:DropDownList id="isDifficulty" runat="server"><asp:ListItem Value="1">试用</asp:ListItem><asp:ListItem Value="2">正式</asp:ListItem></asp:DropDownList></div>
<div><table><tr id="FL10" runat="server"><td></td></tr></table></div>
<div><table><tr id="F10" runat="server"><td></td></tr></table></div>
<div>入职日期 <asp:TextBox id="WorkDate" runat="server" /></div>
<div><table><tr id="FL9" runat="server"><td></td></tr></table></div>
<div><table><tr id="F9" runat="server"><td></td></tr></table></div>
<div><asp:Label id="Label13" runat="server" Text="" /></div>
<div>转正日期 <asp:TextBox id="beginWorkDate" runat="server" /></div>
<div><asp:Label id="ChangeReasonLab" runat="server" Text="变动原因" /></div>
<div>备注 <asp:TextBox id="Reamrk" runat="server" /></div>
</form>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
<script type="text/javascript">DepartmentLookup("txtNewDepartmentName", "hidNewDepartmentID", false);</script>

</body>
</html>
