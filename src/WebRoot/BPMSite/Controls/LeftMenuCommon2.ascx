<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_LeftMenuCommon2" %>
<%@ Register Src="~/BPMSite/Controls/LeftMenu1.ascx" TagPrefix="uc" TagName="LeftMenu1" %>
<uc:LeftMenu1 id="_mainMenu" runat="server" />
