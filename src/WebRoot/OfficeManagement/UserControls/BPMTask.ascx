<%@ Control Language="C#" %>
<div class="HEAD"><span>我的待办</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/BPMTask.aspx" frameborder="0" width="100%" height="200"></iframe>
