<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserReback" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>复职</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<script type="text/javascript" src="../MonthClosing/CloseMonth.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
<script type="text/javascript">function Location(){ var u=(location.search.match(/userid=(\d+)/i)||[])[1]; (parent||window).location="UserInfo.aspx?userid="+u; }</script>
<script type="text/javascript">window.onload=function(){ var g="<%= GoURL %>"; if(g) location=g; };</script>
</head>
<body>
<form id="myForm" runat="server">
<div><asp:Label id="remarkLab" runat="server" Text="备注" /></div>
<div><asp:Label id="perLevelLab" runat="server" Text="原薪资级别" /></div>
<div><asp:Label id="Label2" runat="server" Text="" /></div>
<div><asp:Label id="Label1" runat="server" Text="" /></div>
<div><asp:Button id="btnSave" runat="server" Text="保存" CausesValidation="false" OnClick="btnSave_Click" OnClientClick="return CloseMonth(['rebackDate'], true)" /></div>
<div>员工状态 <asp:DropDownList id="isDifficulty" runat="server"><asp:ListItem Value="1">试用</asp:ListItem><asp:ListItem Value="2">正式</asp:ListItem></asp:DropDownList></div>
<div>复职日期 <asp:TextBox id="rebackDate" runat="server" /></div>
<div>入职日期 <asp:TextBox id="WorkDate" runat="server" /></div>
<div>转正日期 <asp:TextBox id="beginWorkDate" runat="server" /></div>
<div>清除工资卡 <input type="checkbox" id="IsDelSalaryBank" runat="server" /></div>
<div>部门 <input type="text" id="txtNewDepartmentName" runat="server" /></div>
<input type="hidden" id="hidNewDepartmentID" runat="server" />
<div>新岗位 <asp:DropDownList id="newPost" runat="server" /></div>
<div>新职位 <asp:DropDownList id="newBusiness" runat="server" /></div>
<div>新薪资级别 <asp:DropDownList id="newSaleryLevel" runat="server" /></div>
<div><asp:TextBox id="remark" runat="server" /></div>
<div><asp:PlaceHolder id="jsPc" runat="server" /></div>
</form>
<script type="text/javascript" src="../../../script/DepartmentLookup.js"></script>
<script type="text/javascript">DepartmentLookup("txtNewDepartmentName", "hidNewDepartmentID", false);</script>

</body>
</html>
