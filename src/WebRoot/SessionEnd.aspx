<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.SessionEnd" %>
