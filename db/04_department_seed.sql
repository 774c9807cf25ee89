-- 部门与岗位(第 A 部分)的种子数据：菜单与管理员权限、系统参数

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('90104005', '部门设置', '100000', 'OfficeManagement/SystemManager/system/DepartmentPost.aspx', 2, 1, 10),
    ('90104020', '岗位定员', '100000', 'OfficeManagement/SystemManager/system/DepartmentPost.aspx?Action=Post', 2, 1, 11),
    ('90104025', '岗位转正设置', '100000', 'OfficeManagement/SystemManager/system/PostPositiveStaffSet.aspx', 2, 1, 12);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '90104005', '11111', 0),
    (1, '90104020', '11111', 0),
    (1, '90104025', '11111', 0);

-- 30 岗位，90104001 部门性质，90104002 部门级别，10400508/1 部门选择只能选末级(1 是)，
-- 10109015/1 部门树(Con)范围(1 发文部门，2 管理部门，其他全部)
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values
    (30, '岗位', 0),
    (90104001, '部门性质', 0),
    (90104002, '部门级别', 0),
    (10400508, '部门选择只能选末级', 1),
    (10109015, '部门树范围', 1)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select v.* from (values
    (30::bigint, 1, '1', '总经理', 1),
    (30, 2, '2', '部门经理', 2),
    (30, 3, '3', '主管', 3),
    (30, 4, '4', '职员', 4),
    (90104001, 1, '1', '职能部门', 1),
    (90104001, 2, '2', '业务部门', 2),
    (90104002, 1, '1', '一级', 1),
    (90104002, 2, '2', '二级', 2),
    (90104002, 3, '3', '三级', 3),
    (10400508, 1, '0', '部门选择只能选末级', 1),
    (10109015, 1, '0', '部门树范围', 1)
) as v(t, i, val, name, o)
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v.t and p."ParamValueID" = v.i);
