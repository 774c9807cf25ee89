-- 员工档案的种子数据：档案页用到的字典(某类尚无值时才写入)、开关参数、业务与工作流对应、部门与员工(2100-2199)、
-- 档案页签与按钮的权限(角色 1)，以及只能查看部分页签的角色与帐号 hrfview(密码 lisi123)

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (3, '是否', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (3, 1, '1', '是', 1),
    (3, 2, '0', '否', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 3);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (4, '血型', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (4, 1, '1', 'A', 1),
    (4, 2, '2', 'B', 2),
    (4, 3, '3', 'O', 3),
    (4, 4, '4', 'AB', 4)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 4);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (5, '学历', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (5, 1, '1', '高中', 1),
    (5, 2, '2', '大专', 2),
    (5, 3, '3', '本科', 3),
    (5, 4, '4', '硕士', 4)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 5);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (6, '性别', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (6, 1, '1', '男', 1),
    (6, 2, '2', '女', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 6);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (7, '婚姻状况', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (7, 1, '1', '未婚', 1),
    (7, 2, '2', '已婚', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 7);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (16, '政治面貌', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (16, 1, '1', '群众', 1),
    (16, 2, '2', '团员', 2),
    (16, 3, '3', '党员', 3)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 16);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (17, '职称', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (17, 1, '1', '初级', 1),
    (17, 2, '2', '中级', 2),
    (17, 3, '3', '高级', 3)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 17);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (27, '薪资等级', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (27, 1, '1', '一级', 1),
    (27, 2, '2', '二级', 2),
    (27, 3, '3', '三级', 3)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 27);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (28, '工种', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (28, 1, '1', '管理', 1),
    (28, 2, '2', '技术', 2),
    (28, 3, '3', '普工', 3)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 28);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (29, '工资卡类型', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (29, 1, '1', '工商银行', 1),
    (29, 2, '2', '建设银行', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 29);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (30, '职务', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (30, 1, '1', '经理', 1),
    (30, 2, '2', '主管', 2),
    (30, 3, '3', '职员', 3)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 30);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10400502, '民族', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10400502, 1, '1', '汉族', 1),
    (10400502, 2, '2', '回族', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10400502);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10400503, '保险类型', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10400503, 1, '1', '养老保险', 1),
    (10400503, 2, '2', '医疗保险', 2),
    (10400503, 3, '3', '失业保险', 3)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10400503);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10400504, '居住地类型', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10400504, 1, '1', '本地', 1),
    (10400504, 2, '2', '外地', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10400504);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10400533, '见习上岗', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10400533, 1, '1', '是', 1),
    (10400533, 2, '2', '否', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10400533);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10400534, '教育类型', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10400534, 1, '1', '全日制', 1),
    (10400534, 2, '2', '在职', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10400534);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10400535, '学位', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10400535, 1, '1', '学士', 1),
    (10400535, 2, '2', '硕士', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10400535);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10400538, '证书等级', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10400538, 1, '1', '初级', 1),
    (10400538, 2, '2', '中级', 2),
    (10400538, 3, '3', '高级', 3)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10400538);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10402006, '社保地区', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10402006, 1, '1', '市区', 1),
    (10402006, 2, '2', '郊县', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10402006);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10405009, '员工类别', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10405009, 1, '1', '合同工', 1),
    (10405009, 2, '2', '劳务派遣', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10405009);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10405010, '证书类型', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10405010, 1, '1', '职业资格', 1),
    (10405010, 2, '2', '上岗证', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10405010);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10405014, '犯罪记录', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10405014, 1, '0', '无', 1),
    (10405014, 2, '1', '有', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10405014);
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10405016, '计划生育', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values
    (10405016, 1, '1', '已育', 1),
    (10405016, 2, '2', '未育', 2)) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10405016);

-- 证书名称(10400537)挂在证书类型(10405010)的值下
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (10400537, '证书名称', 0) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "fatherParamTypeID")
select * from (values
    (10400537, 1, '1', '人力资源管理师', 1, '1'),
    (10400537, 2, '2', '会计从业资格', 2, '1'),
    (10400537, 3, '3', '电工上岗证', 3, '2')) v
where not exists (select 1 from "System_ParamValue" where "ParamTypeID" = 10400537);

-- 开关：10400530/1 档案编号按部门缩写生成，10400550/1 录入黑名单，10400553/1 按教育经历更新最高学历
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values
    (10400530, '档案编号规则', 1), (10400550, '员工黑名单', 1), (10400553, '教育经历更新最高学历', 1) on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select * from (values (10400530, 1, '1', '档案编号按部门缩写生成', 1), (10400550, 1, '1', '录入员工黑名单', 1), (10400553, 1, '1', '按教育经历更新最高学历', 1)) v (t, i, v, n, o)
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v.t and p."ParamValueID" = v.i);

-- 人事业务(1001 离职 ... 1006 复职，业务类别 1 人事管理)直接生效
insert into "BPM_Business2BPM" ("BusinessCode", "BusinessName", "StyleName", "StyleID", "Status")
select v.* from (values (1001, '离职', '人事管理', 1, 0), (1002, '离职申请', '人事管理', 1, 0), (1003, '入职', '人事管理', 1, 0),
    (1004, '转正', '人事管理', 1, 0), (1005, '人员变动', '人事管理', 1, 0), (1006, '复职', '人事管理', 1, 0)) v(c, n, s, i, st)
where not exists (select 1 from "BPM_Business2BPM" x where x."BusinessCode" = v.c);

insert into "hr_salaryAccountSet" ("accountName", "AccountFlag") select v, 1 from (values ('银行代发'), ('现金')) t (v)
where not exists (select 1 from "hr_salaryAccountSet");
insert into "HR_WorkCompany" ("WorkCompanyName") select '本公司' where not exists (select 1 from "HR_WorkCompany");
insert into "System_Area" ("AreaCode", "AreaName", "ParentAreaCode", "OrderID") values
    ('11', '北京市', '0001', 1), ('1101', '北京市辖区', '11', 1), ('110101', '东城区', '1101', 1), ('110102', '西城区', '1101', 2)
on conflict do nothing;

-- 部门与员工：2101 未入职，2102 试用，2103 正式，2104 离职；2105 为只能查看部分页签的操作员
insert into "System_Department" ("ID", "DepartmentID", "DepartmentName", "deptAbbreviation", "FatherDepartmentID", "AncestorID", "AncestorName", "Status", "OrderID")
values (2100, 2100, '档案室', 'DA', 1, '|0|1|', '总公司-档案室', 1, 2100) on conflict do nothing;
insert into "System_Users" ("ID", "UserID", "Account", "UserName", "Password", "DepartmentID", "UserStatus", "IsDifficulty", "PostTitle", "CertificateName", "Sex", "WorkDate", "BankType", "BankCode", "OrderID", "ChargePwdDate") values
    (2101, 2101, null, '档案新人', null, 2100, 1, -1, '110101199501012101', 'F2101', '1', '2026-01-05', 1, '6222000000002101', 2101, null),
    (2102, 2102, null, '档案试用', null, 2100, 1, 1, '110101199501012102', 'F2102', '2', '2025-11-01', 1, '6222000000002102', 2102, null),
    (2103, 2103, null, '档案正式', null, 2100, 1, 2, '110101199501012103', 'F2103', '1', '2020-03-01', 2, '6222000000002103', 2103, null),
    (2104, 2104, null, '档案离职', null, 2100, 2, 3, '110101199501012104', 'F2104', '2', '2019-03-01', null, null, 2104, null),
    (2105, 2105, 'hrfview', '档案查阅员', '31270EDD20D9E9F0', 2100, 1, 2, '110101199501012105', 'F2105', '1', '2018-03-01', null, null, 2105, now())
on conflict do nothing;

-- 档案页签(1040051005 基本信息 ... 1040051035 家庭信息)与按钮(1040051050 合同 ... 1040051086 考试)的权限编号
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select * from (values
    ('1040051005', '基本信息', '10400510', '', 3, 1, 1), ('1040051010', '个人信息', '10400510', '', 3, 1, 2),
    ('1040051013', '薪资信息', '10400510', '', 3, 1, 3), ('1040051015', '教育经历', '10400510', '', 3, 1, 4),
    ('1040051020', '工作经历', '10400510', '', 3, 1, 5), ('1040051025', '培训经历', '10400510', '', 3, 1, 6),
    ('1040051030', '资格证书', '10400510', '', 3, 1, 7), ('1040051035', '家庭信息', '10400510', '', 3, 1, 8)) v (m, n, f, u, l, i, o)
where not exists (select 1 from "System_Menu" s where s."MenuID" = v.m);
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from (values ('10400510'), ('1040051005'), ('1040051010'), ('1040051013'), ('1040051015'), ('1040051020'),
    ('1040051025'), ('1040051030'), ('1040051035'), ('1040051050'), ('1040051053'), ('1040051056'), ('1040051062'), ('1040051065'),
    ('1040051070'), ('1040051073'), ('1040051076'), ('1040051080'), ('1040051083'), ('1040051086')) v (m)
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = v.m);

-- 档案查阅角色：员工档案可看可改，基本信息与教育经历只能看，工作经历看不到
insert into "System_Roles" ("ID", "RoleID", "RoleName", "Description", "DepartmentID", "OrderID", "ShowMode")
values (2100, 2100, '档案查阅', '只能查看部分档案页签', 2100, 2100, 0) on conflict do nothing;
insert into "System_RoleUser" ("RoleID", "UserID") select 2100, 2105 where not exists (select 1 from "System_RoleUser" where "UserID" = 2105);
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 2100, m, r, 0 from (values ('10400510', '11000'), ('1040051005', '10000'), ('1040051010', '11000'), ('1040051015', '10000')) v (m, r)
where not exists (select 1 from "System_RoleRight" x where x."RoleID" = 2100);

