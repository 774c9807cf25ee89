<%@ Control Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.UserControls.ReminderObligate" %>
<div class="HEAD"><span>预留到期提醒</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/ReminderObligate.aspx" frameborder="0" width="100%" height="200"></iframe>
