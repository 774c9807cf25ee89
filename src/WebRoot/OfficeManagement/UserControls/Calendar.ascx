<%@ Control Language="C#" %>
<div class="HEAD"><span>今日日程</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/Calendar.aspx" frameborder="0" width="100%" height="160"></iframe>
