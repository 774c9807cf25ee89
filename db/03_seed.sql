-- 核心种子数据：公司、部门、管理员角色与用户、系统参数、菜单与权限

insert into "System_Company" ("ID", "CompanyID", "CompanyName", "Title", "InstallDate", "Ver")
values (1, '1', '本公司', '', '2025-01-01', '');

insert into "System_Department" ("ID", "DepartmentID", "DepartmentName", "FatherDepartmentID", "AncestorID", "AncestorName", "Status", "OrderID")
values (1, 1, '总公司', 0, '|0|', '总公司', 1, 1);

insert into "System_Roles" ("ID", "RoleID", "RoleName", "Description", "DepartmentID", "OrderID", "ShowMode")
values (1, 1, '系统管理员', '系统管理员', 1, 1, 0);

-- 管理员 admin，密码 admin(Util.Encode("admin"))
insert into "System_Users" ("UserID", "Account", "UserName", "Password", "DepartmentID", "UserStatus", "ChargePwdDate", "ValidityDate", "IsDifficulty", "OrderID")
values (1, 'admin', '系统管理员', '10237440E30D9C64', 1, 1, '2025-01-01', null, 2, 1);

insert into "System_RoleUser" ("RoleID", "UserID") values (1, 1);

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values
    (901001, '登录设置', 0),
    (90100510, '密码有效期(月)', 1),
    (90100520, '登录验证码', 1),
    (108888, '换肤', 1);

-- 901001/1 登录页面(空为 Default.aspx)，/2 登录方式，/7 窗口方式；90100520/1 验证码(0 关)；
-- 108888/1 换肤(0 关)；90100510 密码有效期月数(0 不过期)
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID") values
    (901001, 1, '', '登录页面', 1),
    (901001, 2, '0', '登录方式', 2),
    (901001, 7, '0', '窗口方式', 7),
    (90100520, 1, '0', '启用验证码', 1),
    (108888, 1, '0', '启用换肤', 1),
    (90100510, 1, '0', '密码有效期(月)', 1);

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('100000', '系统管理', '', '', 1, 0, 1),
    ('90100510', '操作日志', '100000', 'SystemManager/system/OperationLog.aspx', 2, 1, 90);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '100000', '11111', 0),
    (1, '90100510', '11111', 0);

-- 业务编码规则：员工工号、劳动合同编号
insert into "System_CodeRole" ("ID", "CodeTypeName", "Prefix", "Length", "Postfix", "BeginNo", "CodeRole") values
    (10400501, '员工工号', '', 4, '', 1, ''),
    (104001, '劳动合同编号', 'HT', 4, '', 1, 'yyyy');

-- 显式写入了编号的表，标识从现有最大值之后继续
select setval(pg_get_serial_sequence('"System_Company"', 'ID'), (select max("ID") from "System_Company"));
select setval(pg_get_serial_sequence('"System_Department"', 'ID'), (select max("ID") from "System_Department"));
select setval(pg_get_serial_sequence('"System_Roles"', 'ID'), (select max("ID") from "System_Roles"));
select setval(pg_get_serial_sequence('"System_Users"', 'UserID'), (select max("UserID") from "System_Users"));
