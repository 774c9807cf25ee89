<%@ Control Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.UserControls.ServiceDeal" %>
<div class="HEAD"><span>待办工单</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/ServiceDeal.aspx" frameborder="0" width="100%" height="200"></iframe>
