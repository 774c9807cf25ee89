<%@ Page Language="C#" AutoEventWireup="true" Inherits="Post" %>
