<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.BlacklistEdit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改黑名单</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
<style>body { font:13px sans-serif; } form span, form input, form select { margin:2px; }</style>
</head>
<body>
<form id="myForm" runat="server">
<div><input type="button" id="btnSave" runat="server" value="保存" /></div>
<div><input type="button" id="btnBack" runat="server" value="返回" /></div>
<div><asp:Label id="userNameLab" runat="server" Text="姓名" /></div>
<div><asp:TextBox id="userName" runat="server" /></div>
<div>备注 <asp:TextBox id="remark" runat="server" /></div>
<div><asp:Label id="postTitleLab" runat="server" Text="身份证号" /></div>
<div><asp:TextBox id="postTitle" runat="server" /></div>
</form>
<script type="text/javascript">
function v(id){var e=document.getElementById(id);return e?e.value:'';}
var k=document.getElementById('btnBack'); if(k) k.onclick=function(){location='Blacklist.aspx';};
var b=document.getElementById('btnSave'); if(b){b.type='button';b.onclick=function(){
 var r=WebRoot.OfficeManagement.HumanResource.HumanInfo.BlacklistEdit.Save('userName∝'+v('userName')+'§postTitle∝'+v('postTitle')+'§remark∝'+v('remark')+'§', (location.search.match(/ID=(\d+)/i)||[])[1]); var s=unescape(r.value); if(/^\d+$/.test(s)||s=='100'){alert('保存成功');location='Blacklist.aspx';} else alert(s); return false;};}
</script>
</body>
</html>
