<%@ Control Language="C#" %>
<div class="HEAD"><span>待审核</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/ReminderNeedCheck.aspx" frameborder="0" width="100%" height="200"></iframe>
