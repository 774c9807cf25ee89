<%@ Page Language="C#" AutoEventWireup="true" Inherits="XMLService_CallFunc" %>
