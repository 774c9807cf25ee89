<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.SystemManager.system.Company" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>公司设置</title>
<script type="text/javascript">
function OpenWindow(url) { window.open(url, 'companySet', 'width=520,height=360'); return false; }
function $(id) { return document.getElementById(id); }
// 登录设置经 Ajax 保存到系统参数，成功后再提交公司信息
function saveLogin() {
    function v(id) { return $(id).value.replace(/[§∝]/g, ''); }
    var s = 'LoginUrl∝' + v('LoginUrl') + '§IsChk∝' + ($('IsChk_0').checked ? '1' : '0')
        + '§LoginType∝' + ($('LoginType_0').checked ? '0' : '1') + '§WindowType∝' + ($('WindowType_0').checked ? '0' : '1')
        + '§DefaultSkin∝' + ($('DefaultSkin_1').checked ? 'green' : $('DefaultSkin_2').checked ? 'blue' : 'newwindows')
        + '§TextColor∝' + v('TextColor') + '§BackgroundColor∝' + v('BackgroundColor') + '§BackgroundImage∝' + v('BackgroundImage') + '§';
    var res = WebRoot.OfficeManagement.SystemManager.system.Company.Save(s);
    if (res.error) { alert(res.error.Message); return false; }
    var rc = eval(unescape(res.value));
    if (rc.Code < 0) { alert('登录设置保存失败：' + rc.Summary); return false; }
    return true;
}
</script>
</head>
<body>
<form id="RolesFrom" runat="server">
<table>
<tr><td><asp:Label id="companyNameLab" runat="server" Text="公司名称" /></td><td><asp:TextBox id="companyName" runat="server" Columns="40" />
    <asp:RequiredFieldValidator id="vrftxtroleName" runat="server" ControlToValidate="companyName" ErrorMessage="请输入公司名称" /></td></tr>
<tr><td><asp:Label id="Label2" runat="server" Text="公司编号" /></td><td><asp:TextBox id="companyID" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="addressLab" runat="server" Text="地址" /></td><td><asp:TextBox id="address" runat="server" Columns="40" /></td></tr>
<tr><td><asp:Label id="contactLab" runat="server" Text="联系方式" /></td><td><asp:TextBox id="contact" runat="server" Columns="40" /></td></tr>
<tr><td><asp:Label id="Label1" runat="server" Text="系统标题" /></td><td><asp:TextBox id="title" runat="server" Columns="40" />
    <asp:RequiredFieldValidator id="titleasdasd" runat="server" ControlToValidate="title" ErrorMessage="请输入系统标题" /></td></tr>
<tr><td><asp:Label id="installDateLab" runat="server" Text="安装日期" /></td><td><asp:TextBox id="installDate" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="upgradeDateLab" runat="server" Text="升级日期" /></td><td><asp:TextBox id="upgradeDate" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="verLab" runat="server" Text="版本" /></td><td><asp:TextBox id="ver" runat="server" ReadOnly="true" /></td></tr>
<tr><td>公司标志</td><td><asp:Label id="LogoImg" runat="server" /></td></tr>
<tr><td>系统标志</td><td><asp:Label id="SysLogo" runat="server" /></td></tr>
<tr><td>系统名称</td><td><asp:Label id="SysTitle" runat="server" /></td></tr>
</table>
<h4>登录设置</h4>
<table>
<tr><td>登录页面</td><td><input type="text" id="LoginUrl" runat="server" /> (如 Login2011.aspx，空为 Default.aspx)</td></tr>
<tr><td>登录验证码</td><td><input type="radio" id="IsChk_0" name="IsChk" runat="server" />启用 <input type="radio" id="IsChk_1" name="IsChk" runat="server" />不启用</td></tr>
<tr><td>登录方式</td><td><input type="radio" id="LoginType_0" name="LoginType" runat="server" />0 <input type="radio" id="LoginType_1" name="LoginType" runat="server" />1</td></tr>
<tr><td>窗口方式</td><td><input type="radio" id="WindowType_0" name="WindowType" runat="server" />0 <input type="radio" id="WindowType_1" name="WindowType" runat="server" />1</td></tr>
<tr><td>默认皮肤</td><td><input type="radio" id="DefaultSkin_0" name="DefaultSkin" runat="server" />newwindows
    <input type="radio" id="DefaultSkin_1" name="DefaultSkin" runat="server" />green <input type="radio" id="DefaultSkin_2" name="DefaultSkin" runat="server" />blue</td></tr>
<tr><td>登录页文字颜色</td><td><input type="text" id="TextColor" runat="server" /></td></tr>
<tr><td>登录页背景色</td><td><input type="text" id="BackgroundColor" runat="server" /></td></tr>
<tr><td>登录页背景图片</td><td><input type="text" id="BackgroundImage" runat="server" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:ValidationSummary id="ValidationSummary2" runat="server" Visible="false" />
<asp:Button id="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" OnClientClick="if (!Page_ClientValidate()) return false; return saveLogin();" />
</form>
</body>
</html>
