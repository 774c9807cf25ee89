<%@ Control Language="C#" %>
<div class="HEAD"><span>报表</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/ReportList.aspx" frameborder="0" width="100%" height="160"></iframe>
