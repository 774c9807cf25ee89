<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.HousePopedomSet" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>房产权限</title>
<style>body { font:13px sans-serif; } iframe { border:1px solid #aab; width:48%; height:85vh; }</style>
<script type="text/javascript">
<asp:PlaceHolder id="jsHolder" runat="server" />
function startLoad() { document.getElementById('GrantedFrame').src = 'HouseSet/ShowGrantedHouse.aspx?UserID=' + userID.value; }
</script>
</head>
<body>
<input type="hidden" id="userID" />
<p>操作员 <b id="userName"></b> 可管理的房产(勾选后保存) <input type="button" value="返回" onclick="history.back()" /></p>
<iframe id="TreeFrame" name="TreeFrame"></iframe>
<iframe id="GrantedFrame" name="GrantedFrame"></iframe>
</body>
</html>
