<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskList_JumpToSub" MasterPageFile="~/BPMSite/Template/SubmitCfm.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><asp:Label id="_labDetail" runat="server" /></asp:Content>
