<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.Blacklist" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>黑名单</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<div><input type="button" id="btnQuery" runat="server" value="查询" /></div>
<div><input type="text" id="txtDepartmentName" runat="server" /></div>
<input type="hidden" id="hidDepartmentID" runat="server" />
<div>职位 <input type="text" id="BusinessName" runat="server" /></div>
<input type="hidden" id="BusinessID" runat="server" />
<div>姓名 <asp:TextBox id="userName" runat="server" /></div>
<div>身份证号 <asp:TextBox id="postTitle" runat="server" /></div>
<div>员工类别 <asp:DropDownList id="userType" runat="server" /></div>
<div><asp:DropDownList id="FireType" runat="server" /></div>
</form>
姓名 <input id="qName" /> <input type="button" value="查询" onclick="search()" /> <input type="button" value="列入黑名单" onclick="addBlack()" /> <input type="button" value="移出黑名单" onclick="delBlack()" /> <a href="BlacklistAdd.aspx">新增外部人员</a>
<div id="grid"></div>
<script type="text/javascript">
var uid=(location.search.match(/userid=(\d+)/i)||[])[1]||'';
var L = WebRoot.OfficeManagement.HumanResource.HumanInfo.Blacklist;
var grid = new Grid('grid', L.Grid, ['','序号','部门','姓名','身份证号','入职日期','职位','离职日期','离职类型','离职原因','备注','操作'], 20);
function doDel(id) { if (confirm('删除？')) { var r = L.Del(id); grid.load(null, 1); } }
function OpenUser(id){location='UserInfo.aspx?userid='+id;}
function doEditNew(id){location='BlacklistEdit.aspx?ID='+id;}
function doDelNew(id){L.DelNew(id);grid.load(null,1);}
function sel(){var a=[],b=document.getElementsByName('UserID');for(var i=0;i<b.length;i++)if(b[i].checked)a.push(b[i].value);return a.join(',');}
function addBlack(){alert(unescape(L.Add(sel()).value));grid.load(null,1);}
function delBlack(){alert(unescape(L.Del(sel()).value));grid.load(null,1);}
function search(){var c='A_isBlackList_I_=_1§';var n=document.getElementById('qName');if(n&&n.value)c+='A_UserName_S_like_'+n.value+'§';grid.load(c,1);}
grid.load('A_isBlackList_I_=_1§', 1);
</script>
</body>
</html>
