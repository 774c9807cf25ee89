<%@ Page Language="C#" AutoEventWireup="true" Inherits="Forms_TaskRule" %>
<%@ Register Src="~/BPMSite/Controls/PageHeader.ascx" TagPrefix="uc" TagName="PageHeader" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Src="~/BPMSite/Controls/LeftMenuAccount.ascx" TagPrefix="uc" TagName="LeftMenuAccount" %>
<%@ Register Src="~/BPMSite/Controls/TaskRule.ascx" TagPrefix="uc" TagName="TaskRule" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<meta charset="utf-8" />
<title>任务规则</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<uc:PageHeader id="PageHeader" runat="server" />
<table><tr><td valign="top" width="160"><uc:LeftMenuAccount id="LeftMenuAccount1" runat="server" /></td><td valign="top">
<a href="TaskRuleEditor.aspx">新建规则</a> <input type="button" value="删除" onclick="TaskRule_Delete()" />
<uc:TaskRule id="TaskRule1" runat="server" /></td></tr></table>
<script type="text/javascript">
// 删除勾选的规则(勾选框的 id 为规则号)
function TaskRule_Delete() {
    var boxes = document.querySelectorAll("input[type=checkbox][onclick]");
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) {
        var x = new XMLHttpRequest(); x.open("POST", "<%= ResolveUrl("~/BPMSite/XMLService/CallFunc.aspx") %>", false);
        x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded"); x.send("funcname=taskrule_delete&ruleid=" + boxes[i].id);
        if (x.responseText.indexOf("success:") != 0) { alert(x.responseText); break; }
    }
    location.reload();
}
</script>
</form>
</body>
</html>
