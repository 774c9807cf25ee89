<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.OfficeManagement.Main.MeetingNews" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>会议信息</title>
<style>body { font:13px sans-serif; } table.g { border-collapse:collapse; } table.g td, table.g th { border:1px solid #bcd; }</style>
</head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="titleLab" runat="server" /></h3>
<asp:Panel id="Panel1" runat="server">
<asp:Label id="Label1" runat="server" Text="会议信息" />
<table>
<tr><td><asp:Label id="flowIDLab" runat="server" Text="会议流程" /></td><td><asp:DropDownList id="flowID" runat="server" Enabled="false" /></td>
    <td><asp:Label id="roomIDLab" runat="server" Text="会议室" /></td><td><asp:DropDownList id="roomID" runat="server" Enabled="false" /></td></tr>
<tr><td>会议主题</td><td colspan="3"><asp:TextBox id="title" runat="server" ReadOnly="true" Columns="60" /></td></tr>
<tr><td><asp:Label id="personsLab" runat="server" Text="参会人员" /></td><td><asp:TextBox id="persons" runat="server" ReadOnly="true" /></td>
    <td><asp:Label id="recordPersonsLab" runat="server" Text="记录人" /></td><td><asp:TextBox id="recordPersons" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="otherPersonLab" runat="server" Text="其他人员" /></td><td colspan="3"><asp:TextBox id="otherPerson" runat="server" ReadOnly="true" Columns="60" /></td></tr>
<tr><td><asp:Label id="aDateLab" runat="server" Text="开始时间" /></td><td><asp:TextBox id="aDate" runat="server" ReadOnly="true" /></td>
    <td><asp:Label id="bDateLab" runat="server" Text="结束时间" /></td><td><asp:TextBox id="bDate" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="summaryLab" runat="server" Text="会议说明" /></td><td colspan="3"><asp:TextBox id="summary" runat="server" ReadOnly="true" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td><asp:Label id="Label3" runat="server" Text="会议状态" /></td><td colspan="3"><asp:TextBox id="note" runat="server" ReadOnly="true" /></td></tr>
</table>
</asp:Panel>
<asp:Panel id="Panel2" runat="server"><asp:Label id="Label2" runat="server" Text="会议议程" />
<table class="g"><tr><th>议题</th><th>参加人员</th><th>项目</th><th>客户</th><th>公开</th></tr><asp:PlaceHolder id="jsPc" runat="server" /></table>
</asp:Panel>
<asp:Panel id="infoPanel1" runat="server"><asp:Label id="Label6" runat="server" Text="会议纪要" />
<table class="g"><tr><th>事项</th><th>执行人</th><th>督办人</th><th>开始日期</th><th>完成日期</th></tr><asp:PlaceHolder id="ksPc" runat="server" /></table>
</asp:Panel>
<asp:Panel id="affixLab" runat="server"><asp:Label id="Label9" runat="server" Text="附件" /></asp:Panel>
<asp:Panel id="affix" runat="server" />
</form>
</body>
</html>
