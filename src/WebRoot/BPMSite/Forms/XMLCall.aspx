<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.Forms.XMLCall" %>
