<%@ Page Language="C#" AutoEventWireup="true" Inherits="soaservice_soaserv" %>
