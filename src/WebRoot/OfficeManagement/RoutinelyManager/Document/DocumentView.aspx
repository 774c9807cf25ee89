<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentView" %>
<%@ Register TagPrefix="FCKeditorV2" Namespace="FredCK.FCKeditorV2" Assembly="FredCK.FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%= HttpUtility.HtmlEncode(doc.Title) %></title>
<script type="text/javascript" src="../../../script/File.js"></script>
<style>body { font:14px sans-serif; margin:16px 32px; } h2 { text-align:center; } table.h td { padding:2px 8px; } .Comment { padding:6px; } .Comment .C { color:#666; font-size:12px; } .R { float:right; }</style>
</head>
<body>
<form id="Form1" runat="server">
<h2><%= HttpUtility.HtmlEncode(doc.Title) %></h2>
<table class="h">
<tr><td>文号：<%= HttpUtility.HtmlEncode(doc.DocCode) %></td><td>发文单位：<%= HttpUtility.HtmlEncode(doc.SendOrg) %></td><td>发件人：<%= HttpUtility.HtmlEncode(doc.SendUserName) %></td><td>发送时间：<%= doc.SendDate %></td></tr>
<tr><td colspan="2">主送：<%= HttpUtility.HtmlEncode(doc.ChiefRelateUserName) %></td><td colspan="2">抄送：<%= HttpUtility.HtmlEncode(doc.MinorRelateUserName) %></td></tr>
<tr><td colspan="4">有效期至：<%= doc.ValidData %></td></tr>
</table>
<hr />
<div><%= doc.Content %></div>
<div>附件：<%= doc.FileLink %></div>
<hr />
<input type="button" value="回复" onclick="window.location='DocumentFw.aspx?Action=Re&ID=<%= doc.ID %>'" />
<input type="button" value="转发" onclick="window.location='DocumentFw.aspx?ID=<%= doc.ID %>'" />
<input type="button" id="btnPrint" runat="server" value="打印" onclick="window.open('DocumentPrint.aspx?ID=' + docId)" />
<input type="button" value="阅读记录" onclick="window.location='DocumentReadLog.aspx?CID=<%= doc.ID %>&DataTable=Office_Document'" />
<input type="button" value="返回" onclick="window.location='ReceiveList.aspx'" />
<h4>评论</h4>
<div id="comments"></div>
<textarea id="commentText" rows="3" cols="70"></textarea><br />
<input type="button" id="btnSave" runat="server" value="发表评论" onclick="Comment.Submit()" />
</form>
<script type="text/javascript">
var V = WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentView, docId = '<%= doc.ID %>', editId = 0;
var Comment = {
    Load: function () { var res = V.Comment(docId, 0); document.getElementById('comments').innerHTML = res.error ? res.error.Message : unescape(res.value); },
    Edit: function (id) { editId = id; document.getElementById('commentText').value = unescape(V.GetComment(id).value); },
    Del: function (id) { if (confirm('确定删除这条评论？') && V.CommentDel(id).value == '100') Comment.Load(); },
    Submit: function () {
        var text = document.getElementById('commentText').value;
        if (!text.replace(/\s/g, '')) { alert('请输入评论内容！'); return; }
        if (V.CommentSubmit(editId, docId, text).value == '100') { editId = 0; document.getElementById('commentText').value = ''; Comment.Load(); } else alert('保存失败！');
    }
};
if (docId) Comment.Load();
</script>
</body>
</html>
