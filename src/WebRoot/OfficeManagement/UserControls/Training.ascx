<%@ Control Language="C#" AutoEventWireup="true" Inherits="WebRoot.OfficeManagement.UserControls.Training" %>
<div class="HEAD"><span>培训消息</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/TrainingToMe.aspx" frameborder="0" width="100%" height="200"></iframe>
