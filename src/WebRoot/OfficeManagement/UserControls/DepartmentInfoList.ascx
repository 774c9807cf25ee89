<%@ Control Language="C#" %>
<div class="HEAD"><span>部门信息</span></div>
<iframe src="<%= WebRoot.BasePage.IPATH %>/OfficeManagement/Main/DepartmentInfoList.aspx" frameborder="0" width="100%" height="300"></iframe>
