<%@ Control Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.UserControls.ServiceToMe" %>
<div class="HEAD"><span>发给我的工单</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/ServiceTome.aspx" frameborder="0" width="100%" height="200"></iframe>
