<%@ Control Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.UserControls.CustomerCare" %>
<div class="HEAD"><span>客户关怀</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/CustomerCare.aspx" frameborder="0" width="100%" height="60"></iframe>
