<%@ Control Language="C#" Inherits="Controls_PostRequest" %>
