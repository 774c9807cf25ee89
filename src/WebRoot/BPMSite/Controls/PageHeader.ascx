<%@ Control Language="C#" Inherits="Controls_PageHeader" %>
