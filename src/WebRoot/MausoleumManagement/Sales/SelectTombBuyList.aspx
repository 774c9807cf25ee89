<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.MausoleumManagement.Sales.SelectTombBuyList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择购墓合同</title>
<style>body { font:13px sans-serif; margin:4px; } table.grid { border-collapse:collapse; margin-top:6px; } .q span { margin-right:10px; }</style>
<script type="text/javascript" src="../../script/JsSet.js"></script>
<script type="text/javascript" src="../../script/MausoleumManagement/Sales.js"></script>
</head>
<body>
<form id="paramForm" runat="server">
<div id="toolbar"></div>
<div class="q">
<span>合同编号 <input type="text" data-c="A_ContractID_S_like" /></span><span>购买人 <input type="text" data-c="C_CustomerName_S_like" /></span><br />
销售状态 <asp:PlaceHolder id="holder" runat="server" /><br />
收款状态 <asp:PlaceHolder id="holderPaidStatus" runat="server" />
</div>
<div id="GridList"></div>
</form>
<script type="text/javascript">
// 选择合同：SearchSource 决定列表(1 施工、2 加急施工、3 收款、其他 洽谈)；选中交给打开者的 selectTombBuy(ID)
var grid, P = WebRoot.MausoleumManagement.Sales.SelectTombBuyList, source = '<%= SearchSource %>';
function cond() { return buildCondition({ Status: 'IN_N_Status', PaidStatus: 'IN_A_PaidStatus' }); }
function doSelect(id) { if (window.opener && window.opener.selectTombBuy) window.opener.selectTombBuy(id); window.close(); }
function doView(id) { openPage('TombBuyDetail.aspx?ID=' + id + '&Action=view'); }
function ReadNegotiationDetails(nid) { openPage('NegotiationDetail.aspx?ID=' + nid + '&Action=view'); }
window.onload = function () {
    var m = { '1': [P.Query4, ['', '合同编号', '合同日期', '购买人', '使用人', '墓位', '墓位状态', '有效']],
        '2': [P.Query3, ['', '合同编号', '合同日期', '购买人', '使用人', '墓位', '墓位状态', '加急', '有效']],
        '3': [P.Query2, ['', '合同编号', '合同日期', '购买人', '使用人', '墓位', '墓位状态', '收款状态', '有效']] }[source]
        || [P.Query, ['', '洽谈编号', '购买人', '洽谈日期', '销售状态', '收款状态', '合同编号', '合同日期', '墓位', '墓位状态', '合同金额', '有效']];
    grid = new Grid('GridList', m[0], m[1]);
    drawToolbar('toolbar', <%= Toolbar_Top %>, { button_search: function () { grid.load(cond(), 1); }, button_clear: clearCondition });
    grid.load(cond(), 1);
};
</script>
</body>
</html>
