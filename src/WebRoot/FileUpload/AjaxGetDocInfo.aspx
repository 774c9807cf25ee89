<%@ Page Language="C#" AutoEventWireup="true" Inherits="AjaxGetDocInfo" %>
