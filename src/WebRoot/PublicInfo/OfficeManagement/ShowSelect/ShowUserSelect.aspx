<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.publicInfo.OfficeManagement.ShowSelect.ShowUserSelect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择人员</title>
<style>body { margin:0; } iframe { border:0; width:100%; height:400px; } p { margin:6px 10px; }</style>
<script type="text/javascript">
// 把已选人员(编号, 姓名，逗号分隔)交给打开本窗口的页面的 setSelectedUsers
function ok() {
    var opts = frames['sel'].document.getElementById('lstSUser').options, ids = '', names = '';
    for (var i = 0; i < opts.length; i++) { ids += opts[i].value + ','; names += opts[i].text + ','; }
    if (window.opener && window.opener.setSelectedUsers) window.opener.setSelectedUsers(ids, names);
    window.close();
}
</script>
</head>
<body>
<iframe name="sel" src="UserSelect.aspx?username=<%= HttpUtility.UrlEncode(username) %>&uservalue=<%= HttpUtility.UrlEncode(uservalue) %>"></iframe>
<p><input type="button" id="btnOK" value="确定" onclick="ok()" /> <input type="button" value="取消" onclick="window.close()" /></p>
</body>
</html>
