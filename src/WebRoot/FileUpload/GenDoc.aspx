<%@ Page Language="C#" AutoEventWireup="true" Inherits="GenDoc" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%= HttpUtility.HtmlEncode(SubjectTitle) %></title>
</head>
<body>
<%-- 在 Office 控件之处：文档(已存在时)可下载，编辑后的文件经 SaveDoc.aspx 存回；新文档可由模板开始 --%>
<h3><%= HttpUtility.HtmlEncode(SubjectTitle) %></h3>
<% if (IsEdit == "yes") { %><p><a id="doc" href="<%= ServerRelativePath + "/" + docFile %>">打开文档</a></p><% } %>
<% if (!string.IsNullOrEmpty(Template)) { %><p><a href="<%= HttpUtility.HtmlAttributeEncode(Template) %>">模板</a></p><% } %>
<form id="Form1" runat="server"></form>
<form method="post" action="SaveDoc.aspx" enctype="multipart/form-data">
<input type="hidden" name="filename" value="<%= HttpUtility.HtmlAttributeEncode(docFile) %>" />
<input type="hidden" name="filetitle" value="<%= HttpUtility.HtmlAttributeEncode(SubjectTitle) %>" />
<input type="hidden" name="savetype" value="1" /><input type="hidden" name="filetype" value="doc" />
<input type="file" name="EDITFILE" /> <input type="submit" value="保存文档" />
</form>
</body>
</html>
