<%@ Control Language="C#" %>
<div class="HEAD"><span>我的信息</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/TwoHomeUserInfo.aspx" frameborder="0" width="100%" height="150"></iframe>
