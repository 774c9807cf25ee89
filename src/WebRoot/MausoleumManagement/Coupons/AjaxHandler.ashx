<%@ WebHandler Language="C#" Class="webroot.MausoleumManagement.Coupons.AjaxHandler" %>
