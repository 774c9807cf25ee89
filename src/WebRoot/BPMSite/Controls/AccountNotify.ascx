<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_AccountNotify" %>
<%@ Register Src="~/BPMSite/Controls/AccountNotifyEditor.ascx" TagPrefix="uc" TagName="AccountNotifyEditor" %>
<uc:AccountNotifyEditor id="AccountNotifyEditor1" runat="server" />
