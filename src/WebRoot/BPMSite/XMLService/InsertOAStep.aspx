<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.XMLService.InsertOAStep" %>
