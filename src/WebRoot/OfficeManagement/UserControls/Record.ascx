<%@ Control Language="C#" %>
<div class="HEAD"><span>来电记录</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/Record.aspx" frameborder="0" width="100%" height="200"></iframe>
