<%@ Control Language="C#" %>
<div class="HEAD"><span>快捷工作</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/UserDeskWork.aspx" frameborder="0" width="100%" height="150"></iframe>
