<%@ Control Language="C#" %>
<div class="HEAD"><span>新闻中心</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/NewsIndex.aspx" frameborder="0" width="100%" height="260"></iframe>
