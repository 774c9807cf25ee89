<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.UserReback" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>复职</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
<script type="text/javascript">function Location(){ var u=(location.search.match(/userid=(\d+)/i)||[])[1]; (parent||window).location="UserInfo.aspx?userid="+u; }</script>
</head>
<body>
<form id="myForm" runat="server">
<asp:Label id="remarkLab" runat="server" Text="remarkLab" />
<asp:Label id="perLevelLab" runat="server" Text="perLevelLab" />
<asp:Label id="Label2" runat="server" Text="Label2" />
<asp:Label id="Label1" runat="server" Text="Label1" />
<asp:Button id="btnSave" runat="server" Text="btnSave" CausesValidation="false" OnClick="btnSave_Click" />
<asp:DropDownList id="isDifficulty" runat="server" />
<asp:TextBox id="rebackDate" runat="server" />
<asp:TextBox id="WorkDate" runat="server" />
<asp:TextBox id="beginWorkDate" runat="server" />
<input type="checkbox" id="IsDelSalaryBank" runat="server" />
<input type="text" id="txtNewDepartmentName" runat="server" />
<input type="hidden" id="hidNewDepartmentID" runat="server" />
<asp:DropDownList id="newPost" runat="server" />
<asp:DropDownList id="newBusiness" runat="server" />
<asp:DropDownList id="newSaleryLevel" runat="server" />
<asp:TextBox id="remark" runat="server" />
<asp:PlaceHolder id="jsPc" runat="server" />
</form>

</body>
</html>
