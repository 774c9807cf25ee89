<%@ Control Language="C#" Inherits="OrgTreeView" %>
