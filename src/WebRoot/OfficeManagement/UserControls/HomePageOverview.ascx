<%@ Control Language="C#" %>
<div class="HEAD"><span>首页概况</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/HomePageOverview.aspx" frameborder="0" width="100%" height="160"></iframe>
