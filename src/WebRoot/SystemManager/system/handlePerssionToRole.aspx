<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SystemManager.system.handlePerssionToRole" %>
