<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_FlowChart" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>

<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>流程图</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
<style>v\:image { display:block; border:1px solid #557; background:#eef; }</style>
<script type="text/javascript">
// 节点的提示：arrNodeToolTip 为 [节点名, 提示 HTML] 的数组
function ShowNodeTip(name) {
    for (var i = 0; arrNodeToolTip && i < arrNodeToolTip.length; i++)
        if (arrNodeToolTip[i][0] == name) { var t = document.getElementById('tip'); t.innerHTML = arrNodeToolTip[i][1]; t.style.display = ''; }
}
function HideTip() { document.getElementById('tip').style.display = 'none'; }
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:HyperLink id="_lnkBack" runat="server" Text="返回" />
<div id="_dp" runat="server" style="position:relative"></div>
<div id="tip" style="display:none;border:1px solid #999;background:#ffe;padding:4px"></div>
</form>
</body>
</html>
