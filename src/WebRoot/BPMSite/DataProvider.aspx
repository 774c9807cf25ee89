<%@ Page Language="C#" AutoEventWireup="true" Inherits="DataProvider" %>
