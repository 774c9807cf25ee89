<%@ Control Language="C#" %>
<div class="HEAD"><span>日程提醒</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/MyRemindList.aspx" frameborder="0" width="100%" height="160"></iframe>
