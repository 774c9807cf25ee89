<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormSupport_SelProcessOrStep" %>
<%@ Register Assembly="WebRoot" Namespace="WebRoot.ExtendControl" TagPrefix="ext" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>选择流程</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
<script type="text/javascript">
// 勾选的流程(或步骤 "流程;步骤")交给打开者的 SelProcess_Return
function SelProcess_Close() {
    var values = [], boxes = document.querySelectorAll('#_treeView input[type=checkbox]');
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) { var s = boxes[i].parentNode.querySelector('span[value]') || document.querySelector('a[id="' + boxes[i].id.replace('CheckBox', '') + '"] span[value]'); if (s) values.push(s.getAttribute('value')); }
    if (window.opener && window.opener.SelProcess_Return) window.opener.SelProcess_Return(values);
    window.close();
}
</script>
</head>
<body>
<form id="form1" runat="server">
<ext:CallbackTreeView id="_treeView" runat="server" ExpandDepth="0" OnTreeNodePopulate="_treeView_TreeNodePopulate" />
<asp:Button id="_bs" runat="server" Text="确定" OnClientClick="SelProcess_Close();return false;" CausesValidation="false" />
<asp:Button id="_bc" runat="server" Text="取消" OnClientClick="window.close();return false;" CausesValidation="false" />
</form>
</body>
</html>
