<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_AccountMgr" %>
<%@ Register Src="~/BPMSite/Controls/AccountInfoEditor.ascx" TagPrefix="uc" TagName="AccountInfoEditor" %>
<uc:AccountInfoEditor id="AccountInfoEditor1" runat="server" />
