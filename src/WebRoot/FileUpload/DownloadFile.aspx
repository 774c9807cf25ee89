<%@ Page Language="C#" AutoEventWireup="true" Inherits="FileUpload_DownloadFile" %>
