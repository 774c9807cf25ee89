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
<div><input type="button" id="btnAddNew" runat="server" value="新增外部人员" /></div>
<div><input type="button" id="btnReset" runat="server" value="重置" /></div>
<div><input type="button" id="btnAdd" runat="server" value="新增" /></div>
<div><input type="button" id="btnGroupDel" runat="server" value="移出黑名单" /></div>
<div><input type="text" id="txtDepartmentName" runat="server" /></div>
<input type="hidden" id="hidDepartmentID" runat="server" />
<div>职位 <input type="text" id="BusinessName" runat="server" /></div>
<input type="hidden" id="BusinessID" runat="server" />
<div>姓名 <asp:TextBox id="userName" runat="server" /></div>
<div>身份证号 <asp:TextBox id="postTitle" runat="server" /></div>
<div>员工类别 <asp:DropDownList id="userType" runat="server" /></div>
<div><asp:DropDownList id="FireType" runat="server" /></div>
</form>
<div id="grid"></div>
<script type="text/javascript">
var L = WebRoot.OfficeManagement.HumanResource.HumanInfo.Blacklist;
var grid = new Grid('grid', L.Grid, ['','序号','部门','姓名','身份证号','入职日期','职位','离职日期','离职类型','离职原因','备注','黑名单','操作'], 20);
function msg(r){ var o=eval(unescape(r.value)); if(o&&o.Summary) alert(o.Summary); else if(typeof o=='string') alert(o); }
function OpenUser(id){location='UserInfo.aspx?userid='+id;}
function doEditNew(id){location='BlacklistEdit.aspx?ID='+id;}
function doAdd(id){msg(L.Add(String(id)));grid.load(null,1);}
function doDel(id){if(confirm('移出黑名单？')){msg(L.Del(String(id)));grid.load(null,1);}}
function doDelNew(id){if(confirm('删除？')){msg(L.DelNew(id));grid.load(null,1);}}
function sel(){var a=[],b=document.getElementsByName('UserID');for(var i=0;i<b.length;i++)if(b[i].checked)a.push(b[i].value);return a.join(',');}
function v(id){var e=document.getElementById(id);return e?e.value.replace(/[§_]/g,''):'';}
function condition(){var c=[]; if(document.getElementById('onlyBlack').checked) c.push('A_isBlackList_I_=_1');
 if(v('userName'))c.push('A_userName_S_like_'+v('userName')); if(v('postTitle'))c.push('A_postTitle_S_like_'+v('postTitle'));
 if(v('txtDepartmentName'))c.push('A_DepartmentName_S_like_'+v('txtDepartmentName')); if(v('BusinessName'))c.push('A_BusinessName_S_like_'+v('BusinessName')); return c.join('§');}
function bind(id,text,fn){var b=document.getElementById(id); if(b){b.value=text;b.onclick=fn;}}
bind('btnQuery','查询',function(){grid.load(condition(),1);});
bind('btnReset','重置',function(){document.forms[0].reset();});
bind('btnAddNew','新增外部人员',function(){location='BlacklistAdd.aspx';});
bind('btnAdd','列入黑名单',function(){if(sel()){msg(L.Add(sel()));grid.load(null,1);}});
bind('btnGroupDel','移出黑名单',function(){if(sel()){msg(L.Del(sel()));grid.load(null,1);}});
document.getElementById('btnQuery').insertAdjacentHTML('beforebegin','<label><input type="checkbox" id="onlyBlack" checked="checked" />只看黑名单</label> ');
grid.load(condition(), 1);
</script>
</body>
</html>
