<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.MemberSalonSet" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会所设置</title></head>
<asp:PlaceHolder id="resultHolder" runat="server" />
</html>
