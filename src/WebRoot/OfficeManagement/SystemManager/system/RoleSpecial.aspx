<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.SystemManager.system.RoleSpecial" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>角色特殊权限</title>
</head>
<body>
<form id="form1" runat="server">
<fieldset><legend>特殊权限</legend><div id="specialTypes"></div></fieldset>
<fieldset><legend>可用收费项目</legend><div id="chargeItems"></div></fieldset>
<fieldset><legend>艺术图片权限</legend>
<asp:Repeater id="rptArtPic" runat="server"><ItemTemplate>
<label><input type="checkbox" name="artPic" value="<%# HttpUtility.HtmlAttributeEncode(Eval("ParamValue").ToString()) %>" /><%# HttpUtility.HtmlEncode(Eval("ParamValueName").ToString()) %></label>
</ItemTemplate></asp:Repeater>
</fieldset>
<input type="button" id="btnSave" runat="server" value="保存" onclick="doSave()" />
<input type="button" value="返回" onclick="location.href='RolesEdit.aspx?RoleID=' + roleId" />
</form>
<script type="text/javascript">
var roleId = parseInt('<%= HttpUtility.JavaScriptStringEncode(Request.QueryString["RoleID"] ?? "0") %>', 10) || 0;
var page = WebRoot.OfficeManagement.SystemManager.system.RoleSpecial;
function esc(s) { var d = document.createElement('div'); d.textContent = s; return d.innerHTML; }
function rows(res) { return res.error || !res.value ? [] : JSON.parse(res.value); }
function boxes(name, list) {
    var r = [], all = document.getElementsByName(name);
    for (var i = 0; i < all.length; i++) if (all[i].checked) r.push(list ? all[i].value : all[i].value + ',1'); else if (!list) r.push(all[i].value + ',0');
    return r.join(list ? ',' : '|');
}
function load() {
    var html = [], t = rows(page.GetRoleSpecialTypeInfo(String(roleId))), i;
    for (i = 0; i < t.length; i++)
        html.push('<label><input type="checkbox" name="specialType" value="' + t[i].TypeID + '"' + (t[i].TypeValue == '1' ? ' checked' : '') + ' />' + esc(t[i].TypeName) + '</label> ');
    document.getElementById('specialTypes').innerHTML = html.join('');
    html = []; t = rows(page.GetChargeItemChecked(roleId));
    for (i = 0; i < t.length; i++)
        html.push('<label><input type="checkbox" name="chargeItem" value="' + t[i].ChargeItemID + '"' + (t[i].Checked == '1' ? ' checked' : '') + ' />' + esc(t[i].ChargeItemName) + '</label> ');
    document.getElementById('chargeItems').innerHTML = html.join('');
    var art = ',' + (page.GetArtPicValue(roleId).value || '') + ',', pics = document.getElementsByName('artPic');
    for (i = 0; i < pics.length; i++) pics[i].checked = art.indexOf(',' + pics[i].value + ',') >= 0;
}
function doSave() {
    var r1 = page.SaveRoleSpecialTypeValue(roleId, boxes('specialType', false));
    var r2 = page.SaveChargeItemChecked(roleId, boxes('chargeItem', true));
    var r3 = page.SaveArtPicValue(boxes('artPic', true), roleId);
    var err = r1.error || r2.error || r3.error;
    if (err) alert(err.Message);
    else alert(r2.value.split('#')[0] > 0 && r3.value > 0 ? '保存成功！' : '保存失败！' + r2.value.split('#')[1]);
    load();
}
load();
</script>
</body>
</html>
