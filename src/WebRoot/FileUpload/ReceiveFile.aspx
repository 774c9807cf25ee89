<%@ Page Language="C#" AutoEventWireup="true" Inherits="FileUpload_ReceiveFile" %>
