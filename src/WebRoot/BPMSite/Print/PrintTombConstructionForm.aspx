<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.BPMSite.Print.PrintTombConstructionForm" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>墓碑制作流程单</title>
<style>table{border-collapse:collapse;width:100%} td{border:1px solid #000;padding:3px 6px} @media print{.noprint{display:none}}</style>
</head>
<body>
<form id="form1" runat="server">
<h3 style="text-align:center">墓碑制作流程单</h3>
<table>
<tr><td>单号</td><td><asp:Label ID="lbOrderId" runat="server" /></td><td>拟稿人</td><td><asp:Label ID="lbDraftPerson" runat="server" /></td></tr>
<tr><td>日期</td><td><asp:Label ID="lbCreateDate" runat="server" /></td><td>部门</td><td><asp:Label ID="lbDepartment" runat="server" /></td></tr>
<tr><td>申请人</td><td><asp:Label ID="lbProposer" runat="server" /></td><td>使用人</td><td><asp:Label ID="lbCustomerUserName" runat="server" /></td></tr>
<tr><td>联系电话</td><td><asp:Label ID="lbContactPhone" runat="server" /></td><td>墓位</td><td><asp:Label ID="lbTombAddress" runat="server" /></td></tr>
<tr><td>合同号</td><td><asp:Label ID="lbContractID" runat="server" /></td><td>合同日期</td><td><asp:Label ID="lbContractDate" runat="server" /></td></tr>
<tr><td>施工内容</td><td colspan="3"><asp:Label ID="lbConstructionContent" runat="server" /></td></tr>
</table>
<table>
<tr><td>收费项目</td><td>数量</td><td>单价</td><td>金额</td><td>备注</td></tr>
<asp:PlaceHolder ID="phDetails" runat="server" />
<tr><td>合计</td><td colspan="4"><asp:Label ID="lbTotalMoney" runat="server" /></td></tr>
</table>
<table>
<tr><td>墓型设计</td><td colspan="3"><asp:Label ID="lbTombDesign" runat="server" /></td></tr>
<tr><td>正面碑文</td><td><asp:Label ID="lbFrontFile" runat="server" /><%= fHtml %></td><td>背面碑文</td><td><asp:Label ID="lbBackFile" runat="server" /><%= bHtml %></td></tr>
<tr><td>正面贴金</td><td><asp:Label ID="lbFrontGild" runat="server" /></td><td>背面贴金</td><td><asp:Label ID="lbBackGild" runat="server" /></td></tr>
<tr><td>正面字体</td><td><asp:Label ID="lbFrontFont" runat="server" /></td><td>背面字体</td><td><asp:Label ID="lbBackFont" runat="server" /></td></tr>
<tr><td>墓盖</td><td><asp:Label ID="lbTombLid" runat="server" /></td><td>墓盖贴金/字体</td><td><asp:Label ID="lbTombLidGild" runat="server" /> <asp:Label ID="lbTombLidFont" runat="server" /></td></tr>
<tr><td>完工日期</td><td colspan="3"><asp:Label ID="lbProjectCompleteDate" runat="server" /></td></tr>
<tr><td>工程施工</td><td><asp:Label ID="lbProjectDutyPerson" runat="server" /></td><td>工程部验收</td><td><asp:Label ID="lbProjectCheckPerson" runat="server" /></td></tr>
<tr><td>营销部验收</td><td><asp:Label ID="lbSalesDeptCheckPerson" runat="server" /></td><td>客户验收</td><td><asp:Label ID="lbCustomerCheckPerson" runat="server" /></td></tr>
</table>
<script type="text/javascript">
var f = document.getElementById("lbFrontPic"), b = document.getElementById("lbBackPic");
if (f) f.src = "<%= fPath %>&file=" + encodeURIComponent("<%= HttpUtility.JavaScriptStringEncode(fFileName) %>");
if (b) b.src = "<%= bPath %>&file=" + encodeURIComponent("<%= HttpUtility.JavaScriptStringEncode(bFileName) %>");
</script>
<div class="noprint"><input type="button" value="打印" onclick="window.print()" /></div>
</form>
</body>
</html>
