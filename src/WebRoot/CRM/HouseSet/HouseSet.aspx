<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebRoot.CRM.HouseSet.HouseSet" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>房产设置</title>
<style>body { margin:0; font:13px sans-serif; } iframe { border:0; height:95vh; } #TreeFrame { width:28%; border-right:1px solid #aab; } #ResultFrame { width:70%; }</style>
</head>
<body>
<asp:PlaceHolder id="resultHolder" runat="server" />
<iframe id="TreeFrame" name="TreeFrame" src="../../CrmManagement/MemberManagement/SystemSet/Houset/HouseTree.aspx"></iframe>
<iframe id="ResultFrame" name="ResultFrame" src="HouseResult.aspx?HouseID=0"></iframe>
</body>
</html>
