-- 操作员管理的种子数据：用户状态、在线状态等参数，两名用户，菜单与权限

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values
    (12, '用户状态', 0),
    (18, '在线状态', 0),
    (10400501, '职务', 0),
    (10400532, '岗位类别', 0),
    (10400522, '可修改员工姓名和身份证', 1),
    (10402004, '操作员管理职位', 1),
    (10402011, '操作员岗位类别', 1);

-- 10400522/1 为 1 时都可修改员工姓名与身份证号(0 时须有特殊权限 17)；10402004/1、10402011/1 为 1 时显示管理职位、岗位类别
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID") values
    (12, 1, '1', '启用', 1),
    (12, 2, '0', '禁用', 2),
    (18, 1, '1', '在线', 1),
    (18, 2, '2', '忙碌', 2),
    (18, 3, '3', '离开', 3),
    (10400501, 1, '1', '经理', 1),
    (10400501, 2, '2', '主管', 2),
    (10400501, 3, '3', '职员', 3),
    (10400532, 1, '1', '管理类', 1),
    (10400532, 2, '2', '业务类', 2),
    (10400522, 1, '1', '可修改员工姓名和身份证', 1),
    (10402004, 1, '1', '操作员管理职位', 1),
    (10402011, 1, '1', '操作员岗位类别', 1);

-- 张三：在职员工，没有登录帐号；李四：操作员帐号 lisi(密码 lisi123)，已禁用
insert into "System_Users" ("ID", "UserID", "Account", "UserName", "Password", "DepartmentID", "UserStatus", "IsDifficulty", "PostTitle", "AgentID", "OrderID") values
    (2, 2, null, '张三', null, 1, 1, 2, '110101199001011234', '8001', 2),
    (3, 3, 'lisi', '李四', '31270EDD20D9E9F0', 1, 0, 0, null, null, 3);

select setval(pg_get_serial_sequence('"System_Users"', 'ID'), (select max("ID") from "System_Users"));
select setval(pg_get_serial_sequence('"System_Users"', 'UserID'), (select max("UserID") from "System_Users"));

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('90104010', '操作员管理', '100000', 'SystemManager/system/DepartmentUser.aspx', 2, 1, 20),
    ('90100590', '修改密码', '100000', 'SystemManager/ShowUserPasswdSelect.aspx', 2, 1, 91),
    ('90100595', '我的状态', '100000', 'SystemManager/ShowMyStatus.aspx', 2, 1, 92);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '90104010', '11111', 0),
    (1, '90100590', '11111', 0),
    (1, '90100595', '11111', 0);
