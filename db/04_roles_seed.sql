-- 角色与权限：菜单、首页与艺术图片参数、特殊权限类型、页面控件、收费项目

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('90104015', '角色权限', '100000', 'SystemManager/system/DepartmentRole.aspx', 2, 1, 40);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '90104015', '11111', 0);

-- 100 角色首页；20150850 艺术图片权限；90100505 编码规则(选择编码规则时列出)
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values
    (100, '角色首页', 0),
    (20150850, '艺术图片权限', 0),
    (90100505, '编码规则', 0)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID") values
    (100, 1, '1', '工作台', 1),
    (100, 6, '6', '个人桌面', 6),
    (20150850, 1, '1', '上传艺术图片', 1),
    (20150850, 2, '2', '删除艺术图片', 2),
    (90100505, 1, 'yyyy', '年', 1),
    (90100505, 2, 'yyyyMM', '年月', 2),
    (90100505, 3, 'yyyyMMdd', '年月日', 3);

insert into "System_RoleSpecialTypeName" ("TypeID", "TypeName", "OrderID") values
    (30, '艺术图片权限', 30),
    (34, '墓位状态特殊角色', 34),
    (35, '艺术区销售', 35);

insert into "System_PageControl" ("MenuID", "PageID", "PageName", "CtrlID", "ControlName", "OrderID") values
    ('10400510', '10400510_01', '员工档案', 'SalaryLevel', '薪资等级', 1);

insert into "Wygl_Charge_ChargeItem" ("ID", "ChargeItemName", "OrderID") values
    (1, '墓位管理费', 1),
    (2, '维护费', 2);
select setval(pg_get_serial_sequence('"Wygl_Charge_ChargeItem"', 'ID'), (select max("ID") from "Wygl_Charge_ChargeItem"));
