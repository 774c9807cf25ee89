<%@ Control Language="C#" Inherits="MemberListView" %>
