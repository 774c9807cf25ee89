<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_AccountChgPwd" %>
<%@ Register Src="~/BPMSite/Controls/AccountChgPwdEditor.ascx" TagPrefix="uc" TagName="AccountChgPwdEditor" %>
<uc:AccountChgPwdEditor id="AccountChgPwdEditor1" runat="server" />
