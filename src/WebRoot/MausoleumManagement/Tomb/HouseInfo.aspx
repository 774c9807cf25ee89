<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Tomb.HouseInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>墓位信息</title>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/Sales.js"></script>
<style>body { font:13px sans-serif; } #tabs a { margin-right:8px; } #room td { padding:2px 8px; }</style>
</head>
<body>
<form id="form1" runat="server"><input type="hidden" id="TID" runat="server" /></form>
<table id="room" border="1" cellspacing="0">
<tr><td>墓位</td><td id="HouseName"></td><td>上级</td><td id="ParentName"></td></tr>
<tr><td>状态</td><td id="RoomStatusName"></td><td>墓型</td><td id="RoomPatternName"></td></tr>
<tr><td>穴数</td><td id="GraveNumName"></td><td>面积</td><td id="SaleArea"></td></tr>
<tr><td>墓价</td><td id="TombPrice"></td><td></td><td></td></tr>
</table>
<div id="tabs"><a href="javascript:tab(0)">选购</a><a href="javascript:tab(1)">预留</a><a href="javascript:tab(2)">预定</a><a href="javascript:tab(3)">购买</a><a href="javascript:tab(4)">状态变更</a></div>
<div id="grid"></div>
<script type="text/javascript">
var P = WebRoot.MausoleumManagement.Tomb.HouseInfo, houseId = '<%= HouseID %>';
function ViewChoose(id) { go('../Sales/ChooseDetail.aspx?ID=' + id); }
function ViewPreChoose(id) { go('../Sales/PreChooseDetail.aspx?ID=' + id); }
function ViewPreBuy(id) { go('../Sales/PreBuyDetail.aspx?ID=' + id); }
function ViewTombBuy(id) { go('../Sales/TombBuyDetail.aspx?ID=' + id); }
function ReadNegotiationDetails(nid) { go('../Sales/NegotiationDetail.aspx?ID=' + nid); }
var o = record(P.GetRoomInfo(houseId).value);
for (var k in o) { var e = document.getElementById(k); if (e) e.innerHTML = o[k]; }
var tabs = [
  [P.ChooseSearch, ['', '洽谈编号', '客户', '洽谈日期', '销售状态', '付款状态', '墓位', '是否有效', '经办日期', '经办人'], 'a_HouseID_I_=_' + houseId + '§a_IsObligate_I_=_0§'],
  [P.PreChooseSearch, ['', '洽谈编号', '客户', '洽谈日期', '销售状态', '付款状态', '墓位', '预留时段', '是否有效', '经办日期', '经办人'], 'a_HouseID_I_=_' + houseId + '§a_IsObligate_I_=_1§'],
  [P.PreBuySearch, ['', '洽谈编号', '客户', '洽谈日期', '销售状态', '付款状态', '墓位', '定金', '预定时段', '是否有效', '经办日期', '经办人'], 'A_HouseID_I_=_' + houseId + '§A_IsObligate_I_=_1§'],
  [P.TombBuySearch, ['', '合同编号', '洽谈编号', '客户', '洽谈日期', '销售状态', '付款状态', '墓位', '墓价', '实收', '定金', '是否有效', '经办日期', '经办人'], 'A_HouseID_I_=_' + houseId + '§A_IsObligate_I_=_0§'],
  [P.RoomStatusHistorySearch, ['', '事项', '原状态', '新状态', '备注', '日期', '经办人'], 'A_HouseID_I_=_' + houseId + '§']];
function tab(n) { new Grid('grid', tabs[n][0], tabs[n][1], 20).load(tabs[n][2], 1); }
tab(4);
</script>
</body>
</html>
