<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormSupport_Snapshot" %>
