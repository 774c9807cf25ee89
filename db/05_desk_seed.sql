-- 桌面：系统模块，管理员角色的桌面，角色首页的地址(系统参数 100 的 Remark)，菜单与权限

insert into "System_DeskModule" ("ID", "ModuleName", "ModuleUrl", "Height", "OrderID") values
    (1, '我的信息', '~/OfficeManagement/UserControls/TwoHomeUserInfo.ascx', 160, 1),
    (2, '快捷工作', '~/OfficeManagement/UserControls/UserDeskWork.ascx', 160, 2),
    (3, '新闻中心', '~/OfficeManagement/UserControls/NewsIndex.ascx', 260, 3),
    (4, '预留到期提醒', '~/OfficeManagement/UserControls/ReminderObligate.ascx', 200, 4),
    (5, '待付款提醒', '~/OfficeManagement/UserControls/ReminderPayment.ascx', 200, 5),
    (6, '我的待办', '~/OfficeManagement/UserControls/BPMTask.ascx', 200, 6),
    (7, '今日日程', '~/OfficeManagement/UserControls/Calendar.ascx', 160, 7),
    (8, '日程提醒', '~/OfficeManagement/UserControls/MyRemindList.ascx', 160, 8),
    (9, '来电记录', '~/OfficeManagement/UserControls/Record.ascx', 200, 9),
    (10, '待办工单', '~/OfficeManagement/UserControls/ServiceDeal.ascx', 200, 10),
    (11, '发给我的工单', '~/OfficeManagement/UserControls/ServiceToMe.ascx', 200, 11),
    (12, '培训消息', '~/OfficeManagement/UserControls/Training.ascx', 200, 12),
    (13, '客户关怀', '~/OfficeManagement/UserControls/CustomerCare.ascx', 60, 13),
    (14, '部门信息', '~/OfficeManagement/UserControls/DepartmentInfoList.ascx', 300, 14),
    (15, '报表', '~/OfficeManagement/UserControls/ReportList.ascx', 160, 15);
select setval(pg_get_serial_sequence('"System_DeskModule"', 'ID'), (select max("ID") from "System_DeskModule"));

insert into "System_RoleDesk" ("RoleID", "ModuleID", "Area", "Flag", "OrderID") values
    (1, 1, 0, 1, 1),
    (1, 2, 0, 1, 2),
    (1, 3, 1, 1, 1),
    (1, 4, 2, 1, 1),
    (1, 6, 1, 1, 2),
    (1, 7, 2, 1, 2);

update "System_ParamValue" set "Remark" = 'OfficeManagement/main.aspx' where "ParamTypeID" = 100 and "ParamValue" = '1';
update "System_ParamValue" set "Remark" = 'OfficeManagement/Desk/deskindex.aspx' where "ParamTypeID" = 100 and "ParamValue" = '6';
update "System_Roles" set "HomePage" = '6' where "RoleID" = 1;

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('10100001', '个人桌面', '101000', 'OfficeManagement/Desk/deskindex.aspx', 2, 1, 1),
    ('100505', '工作台', '101000', 'OfficeManagement/main.aspx', 2, 1, 2),
    ('10100003', '快捷工作设置', '101000', 'OfficeManagement/Main/UserDeskWorkSet.aspx', 2, 1, 3),
    ('10100004', '桌面模块', '101000', 'OfficeManagement/SystemManager/system/UserDesk.aspx', 2, 1, 4);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '10100001', '11111', 0),
    (1, '100505', '11111', 0),
    (1, '10100003', '11111', 0),
    (1, '10100004', '11111', 0);

-- 提醒中心；901001/8 同一帐号只允许一处登录(1 是)
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('100580', '提醒', '101000', 'SystemManagement/Desk/TimeMessageList.aspx', 2, 1, 30);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '100580', '11111', 0);

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID") values
    (901001, 8, '0', '同一帐号只允许一处登录', 8);

-- 部门信息(小部件与菜单)
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('100508', '部门信息', '101000', 'OfficeManagement/Main/DepartmentInfoList.aspx', 2, 1, 31);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '100508', '11111', 0);

-- 提醒类型(提醒设置的类型)与墓位状态(Remark 为 10 位状态码，ParamValue 为颜色)
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamInModel", "ParamType") values
    (90100515, '提醒类型', '系统管理', 1),
    (20050510, '墓位状态', '墓园管理', 1)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark") values
    (90100515, 1, '1', '员工生日', 1, null),
    (90100515, 2, '2', '合同到期', 2, null),
    (90100515, 3, '3', '试用期到期', 3, null),
    (90100515, 4, '4', '证书到期', 4, null),
    (90100515, 18, '18', '待收款', 18, null),
    (90100515, 20, '20', '预留到期', 20, null),
    (20050510, 1, '#33CC33', '可售', 1, '1000000000'),
    (20050510, 2, '#FF3333', '已售', 2, '2000000000'),
    (20050510, 3, '#FFCC00', '预定', 3, '1100000000'),
    (20050510, 4, '#3399FF', '预留', 4, '1010000000');

insert into "System_WakeSetup" ("WakeType", "Roles", "RolesName", "TimeType", "BeforeDays") values
    (1, ',1,', '系统管理员', 0, 3),
    (18, ',1,', '系统管理员', 0, 7),
    (20, ',1,', '系统管理员', 0, 24);

-- 首页概况与待审核(桌面模块)
insert into "System_DeskModule" ("ID", "ModuleName", "ModuleUrl", "Height", "OrderID") values
    (16, '首页概况', '~/OfficeManagement/UserControls/HomePageOverview.ascx', 160, 16),
    (17, '待审核', '~/OfficeManagement/UserControls/ReminderNeedCheck.ascx', 200, 17);
select setval(pg_get_serial_sequence('"System_DeskModule"', 'ID'), (select max("ID") from "System_DeskModule"));

insert into "System_RoleDesk" ("RoleID", "ModuleID", "Area", "Flag", "OrderID") values
    (1, 16, 1, 1, 0);

-- 首页概况与待审核所查的权限：人事(104005，员工档案 10400510)、知识(9005)、合同审核(201610)；菜单随各自的模块而来
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '104005', '11111', 0),
    (1, '10400510', '11111', 0),
    (1, '9005', '11111', 0),
    (1, '201610', '11111', 0);
