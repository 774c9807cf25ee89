<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_AccountNotifyEditor" %>
<h4>通知方式</h4><asp:Label id="_labCaption" runat="server" />
<div>帐号 <asp:Label id="_labAccount" runat="server" />：用下列方式通知我</div>
<asp:CheckBoxList id="_chksProvider" runat="server" />
<asp:Button id="_btnSave" runat="server" Text="保存" OnClick="_btnSave_Click" CausesValidation="false" />
