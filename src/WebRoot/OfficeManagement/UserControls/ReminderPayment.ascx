<%@ Control Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.UserControls.ReminderPayment" %>
<div class="HEAD"><span>待付款提醒</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/ReminderPayment.aspx" frameborder="0" width="100%" height="200"></iframe>
