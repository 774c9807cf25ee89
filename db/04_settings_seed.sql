-- 系统设置：公司与登录设置、系统参数、业务编码规则、提醒设置、关于(菜单与管理员角色的权限)；
-- 90100501 编码规则中的日期部分(业务编码规则选用)

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('90104000', '公司设置', '100000', 'OfficeManagement/SystemManager/system/Company.aspx', 2, 1, 70),
    ('90100500', '系统参数', '100000', 'SystemManager/system/ParamTypeQueryList.aspx', 2, 1, 71),
    ('90100520', '业务编码规则', '100000', 'OfficeManagement/SystemManager/system/CodeRoleList.aspx', 2, 1, 72),
    ('90100515', '提醒设置', '100000', 'OfficeManagement/SystemManager/system/WakeSetup.aspx', 2, 1, 73),
    ('90100599', '关于', '100000', 'OfficeManagement/SystemManager/system/Info.aspx', 2, 1, 99);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '90104000', '11111', 0),
    (1, '90100500', '11111', 0),
    (1, '90100520', '11111', 0),
    (1, '90100515', '11111', 0),
    (1, '90100599', '11111', 0);

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamInModel", "ParamType") values
    (90100501, '编码日期规则', '系统管理', 0)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID") values
    (90100501, 1, '', '无', 1),
    (90100501, 2, 'yyyy', '年', 2),
    (90100501, 3, 'yyyyMM', '年月', 3),
    (90100501, 4, 'yyyyMMdd', '年月日', 4);
