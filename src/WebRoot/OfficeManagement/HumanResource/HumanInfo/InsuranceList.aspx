<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.InsuranceList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>保险</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<div><asp:Button id="btnFixSalary" runat="server" Text="定薪" CausesValidation="false" /></div>
<div><asp:Button id="btnNewAdd" runat="server" Text="新增" CausesValidation="false" OnClick="btnNewAdd_Click" /></div>
<div><input type="button" id="btnLog" runat="server" value="操作日志" /></div>
<div><asp:Button id="btnUserInfo" runat="server" Text="员工档案" CausesValidation="false" OnClick="btnUserInfo_Click" /></div>
<div><asp:Button id="btnContract" runat="server" Text="劳动合同" CausesValidation="false" OnClick="btnContract_Click" /></div>
<div><asp:Button id="btnAssiInfo" runat="server" Text="社会保险" CausesValidation="false" OnClick="btnAssiInfo_Click" /></div>
</form>
<div id="grid"></div>
<script type="text/javascript">
var uid=(location.search.match(/userid=(\d+)/i)||[])[1]||'';
var L = WebRoot.OfficeManagement.HumanResource.HumanInfo.InsuranceList;
var grid = new Grid('grid', L.Gird, ['序号','姓名','保险类型','参保情况','发生日期','金额','操作'], 20);
function doDel(id) { if (confirm('删除？')) { var r = L.Del(id); grid.load(null, 1); } }
var lg=document.getElementById('btnLog'); if(lg) lg.onclick=function(){location='ChangeLogList.aspx?userid='+uid;};
function doEdit(id){location='InsuranceAdd.aspx?id='+id+'&userid='+uid;}
grid.load('A_UserID_I_=_'+uid+'§', 1);
</script>
</body>
</html>
