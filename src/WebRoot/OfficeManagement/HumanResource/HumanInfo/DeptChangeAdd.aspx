<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.DeptChangeAdd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>员工变动</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<script type="text/javascript" src="../MonthClosing/CloseMonth.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
<script type="text/javascript">function doLoad(u){ location="DeptChangeList.aspx?userid="+u; }</script>
</head>
<body>
<form id="myForm" runat="server">
<div><asp:Button id="btnSave" runat="server" Text="保存" CausesValidation="false" OnClick="btnSave_Click" OnClientClick="return CloseMonth(['ForceDate'], true)" /></div>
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
<div><asp:Label id="ChangeReasonLab" runat="server" Text="变动原因" /></div>
<div><asp:TextBox id="ChangeReason" runat="server" /></div>
<div>变动属性 <asp:DropDownList id="ChangeKindID" runat="server" /></div>
<div><span id="chkChangeKindID" runat="server"></span></div>
<div><asp:Label id="Label3" runat="server" Text="" /></div>
<div>生效日期 <asp:TextBox id="ForceDate" runat="server" /></div>
<div><asp:Label id="Label1" runat="server" Text="" /></div>
<div>部门 <input type="text" id="txtNewDepartmentName" runat="server" /></div>
<input type="hidden" id="hidNewDepartmentID" runat="server" />
<div><asp:Label id="Label2" runat="server" Text="" /></div>
<div>新岗位 <asp:DropDownList id="newPost" runat="server" /></div>
<div><asp:Label id="Label7" runat="server" Text="" /></div>
<div>新职位 <asp:DropDownList id="newBusiness" runat="server" /></div>
<div><asp:Label id="nowLevelLab" runat="server" Text="转正后薪资级别" /></div>
<div>新薪资级别 <asp:DropDownList id="newSaleryLevel" runat="server" /></div>
</form>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
<script type="text/javascript">DepartmentLookup("txtNewDepartmentName", "hidNewDepartmentID", false);</script>

</body>
</html>
