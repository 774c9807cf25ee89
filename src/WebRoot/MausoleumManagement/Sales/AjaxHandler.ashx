<%@ WebHandler Language="C#" Class="webroot.MausoleumManagement.Sales.AjaxHandler" %>
