<%@ Page Language="C#" AutoEventWireup="true" Inherits="SaveDoc" %>
