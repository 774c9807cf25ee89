<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.SystemManager.system.About" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>关于</title>
</head>
<body>
<table>
<tr><td>版本</td><td><%= HttpUtility.HtmlEncode(Ver) %></td></tr>
<tr><td>授权单位</td><td><%= HttpUtility.HtmlEncode(CompanyName) %></td></tr>
<tr><td>升级日期</td><td><%= UpgradeDate %></td></tr>
<tr><td>有效期至</td><td><%= ValidityDate %></td></tr>
<tr><td>最大项目数</td><td><%= MaxProject %></td></tr>
<tr><td>最大帐号数</td><td><%= MaxAccount %></td></tr>
</table>
</body>
</html>
