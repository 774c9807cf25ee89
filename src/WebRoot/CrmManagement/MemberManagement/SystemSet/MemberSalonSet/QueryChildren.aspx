<%@ Page Language="C#" AutoEventWireup="false" ContentType="text/xml" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.QueryChildren" %>
