<%@ Control Language="C#" Inherits="Controls_DraftList" %>
