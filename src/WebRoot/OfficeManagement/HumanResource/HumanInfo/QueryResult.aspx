<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.HumanResource.HumanInfo.QueryResult" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>查询结果</title>
<script type="text/javascript" src="../../../script/JsSet.js"></script>
</head>
<body>
<form id="myForm" runat="server">
<div id="tobar" runat="server">
<asp:Label id="lable22" runat="server" Text="标题" /> <asp:TextBox id="title" runat="server" Text="员工花名册" />
打印格式 <asp:Repeater id="MyRepeater" runat="server"><ItemTemplate></ItemTemplate></asp:Repeater>
<input type="button" value="打印花名册" onclick="printMuster()" />
<input type="button" value="导出Excel" onclick="toExcel()" />
<asp:Button id="ExportXlsBtn" runat="server" Text="导出所选列" OnClick="ExportXlsBtn_Click" CausesValidation="false" />
<input type="button" id="btnBack" runat="server" value="重新查询" onclick="location='QueryCondition.aspx'" />
</div>
<div style="display:none">
共 <asp:Label id="lblRecNum" runat="server" /> 条，第 <asp:Label id="lblCurrentPage" runat="server" />/<asp:Label id="lblTotalPage" runat="server" /> 页
<asp:LinkButton id="lnkFirst" runat="server" CommandArgument="First" Text="首页" OnClick="Link_Click" />
<asp:LinkButton id="lnkPrevious" runat="server" CommandArgument="Previous" Text="上一页" OnClick="Link_Click" />
<asp:LinkButton id="lnkNext" runat="server" CommandArgument="Next" Text="下一页" OnClick="Link_Click" />
<asp:LinkButton id="lnkLast" runat="server" CommandArgument="Last" Text="末页" OnClick="Link_Click" />
<asp:DropDownList id="ddlCurrentPage" runat="server" />
</div>
<asp:PlaceHolder id="jsPc" runat="server" />
</form>
<div id="grid"></div>
<script type="text/javascript">
// 条件为 QueryCondition 的 "字段=值|..."(params)，加上桌面提醒(action)，以 ┃ 分隔
function arg(n) { var m = location.search.match(new RegExp('[?&]' + n + '=([^&]*)')); return m ? decodeURIComponent(m[1].replace(/\+/g, ' ')) : ''; }
var action = arg('action'), condition = arg('params') + '\u2503' + action;
var page = WebRoot.OfficeManagement.HumanResource.HumanInfo, heads = ['序号'];
if (action == 'Birthday') heads = heads.concat(['部门', '姓名', '性别', '出生年月']);
else if (action == 'Trial') heads = heads.concat(['部门', '姓名', '性别', '状态', '转正日期']);
else {
    var cols = eval(unescape(page.QueryCondition.GetColumns().value));
    for (var i = 0; i < cols.length; i++) if (cols[i].IsShow > 0 || (action == 'Desk6' && cols[i].ColumnCN == '最后工作日')) heads.push(cols[i].ColumnCN);
}
var grid = new Grid('grid', page.QueryResult.Grid, heads, 20);
grid.load(condition, 1);
function OpenUser(id) { window.open('UserInfo.aspx?userid=' + id, 'userInfo'); }
function toExcel() { window.location = 'QueryResult.aspx?jzr_Grid_ToExcel=1&Condition=' + encodeURIComponent(escape(condition)); }
function printMuster() {
    window.open('UserMusterPrint.aspx?ReportID=0&title=' + encodeURIComponent(document.getElementById('title').value) + '&Condition=' + encodeURIComponent(escape(condition)) + '&sAction=' + action, 'musterPrint');
}
</script>
</body>
</html>
