<%@ Control Language="C#" AutoEventWireup="true" Inherits="WebRoot.BPMSite.Controls.TaskMy" %>
