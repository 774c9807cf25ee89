-- 工作流：通知方式；办公管理下的个人帐户(个人信息、修改密码、通知方式、任务规则)、外出与委托、活动用户菜单与管理员角色的权限
insert into "BPM_NotifyProvider" ("Name", "OrderID")
select v.* from (values ('待办提醒', 1), ('电子邮件', 2)) v("Name", "OrderID")
where not exists (select 1 from "BPM_NotifyProvider" p where p."Name" = v."Name");

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('10106000', '流程帐户', '101000', 'BPMSite/Common/AccountInfo.aspx', 2, 1, 60),
    ('10106001', '外出与委托', '101000', 'OfficeManagement/WorkFlow/Leave.aspx', 2, 1, 61),
    ('10106002', '活动用户', '101000', 'BPMSite/Admin/ActiveUsers.aspx', 2, 1, 62)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, v."MenuID", '11111', 0 from (values ('10106000'), ('10106001'), ('10106002')) v("MenuID")
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = v."MenuID");
