-- 人事变动的种子数据：菜单与管理员权限、字典与开关参数、提醒设置、报表版式、业务审批方式、部门与员工(编号 2200-2299)

-- 变动记录(02_users 建表)：TypeID 1 入职、2 转正、3 调动、4 离职、5 复职、6 离职申请；UserStatus 为变动前的员工状态
alter table "HR_ChangeDetail" add column if not exists "Summary" varchar(1000);
alter table "HR_ChangeDetail" add column if not exists "UserStatus" int;
alter table "HR_ChangeDetail" add column if not exists "isDifficulty" int;
alter table "HR_ChangeDetail" add column if not exists "isCancleWorkNo" int;
alter table "HR_ChangeDetail" add column if not exists "certificateName" varchar(50);
alter table "HR_ChangeDetail" add column if not exists "ChangeKindID" int;
alter table "HR_ChangeDetail" add column if not exists "OtherInfo" varchar(1000);
alter table "HR_ChangeDetail" add column if not exists "SalaryEndDate" timestamp;
alter table "HR_ChangeDetail" add column if not exists "IsSalary" int;
alter table "HR_ChangeDetail" add column if not exists "OldIsSalary" int;
alter table "HR_ChangeDetail" add column if not exists "SalaryMoney" numeric(18,2);
alter table "HR_ChangeDetail" add column if not exists "NewDepDate" timestamp;
alter table "HR_ChangeDetail" add column if not exists "DimissionReasonID" int;
alter table "HR_ChangeDetail" add column if not exists "DimissionReason" varchar(1000);
alter table "HR_ChangeDetail" add column if not exists "IsBlackList" int;
alter table "HR_ChangeDetail" add column if not exists "IsRun" int default 0;
alter table "HR_ChangeDetail" add column if not exists "OperatorUser" bigint;
alter table "HR_ChangeDetail" add column if not exists "OperatorDate" timestamp;

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('10400510', '员工档案', '104000', 'OfficeManagement/HumanResource/HumanInfo/UserListIndex.aspx', 2, 1, 10),
    ('10400528', '合同查询', '104000', 'OfficeManagement/HumanResource/HumanInfo/ContractSearchList.aspx', 2, 1, 28),
    ('10400525', '人员变动明细', '104000', 'OfficeManagement/HumanResource/HumanInfo/UserChangeDetail.aspx', 2, 1, 25),
    ('10400550', '黑名单', '104000', 'OfficeManagement/HumanResource/HumanInfo/BlackListIndex.aspx', 2, 1, 50)
) as v(m, n, f, u, l, i, o)
where not exists (select 1 from "System_Menu" x where x."MenuID" = v.m);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, v.m, '11111', 0 from (values ('104000'), ('10400510'), ('10400528'), ('10400525'), ('10400550')) as v(m)
where not exists (select 1 from "System_RoleRight" x where x."RoleID" = 1 and x."MenuID" = v.m);

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values
    (3, '是否', 0), (22, '离职类型', 0), (27, '薪资级别', 0), (10400503, '保险类型', 0),
    (10400505, '合同状态', 0), (10400507, '变动类型', 0), (10400509, '签订类型', 0), (10400514, '变动类别', 0),
    (10405008, '参保情况', 0), (10405009, '员工类别', 0), (10405011, '合同类型', 0), (1040051062, '离职原因', 0),
    (10400511, '离职时退保', 1), (10400515, '变动类别必填', 1), (10400530, '档案代码规则', 1), (10400550, '黑名单', 1), (10405015, '合同编号规则', 1)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select v.* from (values
    (3::bigint, 1, '1', '是', 1), (3, 2, '2', '否', 2),
    (22, 1, '1', '正常离职', 1), (22, 2, '2', '非正常离职', 2),
    (27, 1, '1', '一级', 1), (27, 2, '2', '二级', 2), (27, 3, '3', '三级', 3),
    (10400503, 1, '1', '养老保险', 1), (10400503, 2, '2', '医疗保险', 2), (10400503, 3, '3', '失业保险', 3),
    (10400505, 1, '1', '有效', 1), (10400505, 2, '2', '结束', 2), (10400505, 3, '3', '终止', 3),
    (10400507, 1, '1', '入职', 1), (10400507, 2, '2', '转正', 2), (10400507, 3, '3', '调动', 3),
    (10400507, 4, '4', '离职', 4), (10400507, 5, '5', '复职', 5), (10400507, 6, '6', '离职申请', 6),
    (10400509, 1, '1', '新签', 1), (10400509, 2, '2', '续签', 2),
    (10400514, 1, '1', '调整', 1), (10400514, 2, '2', '晋升', 2),
    (10405008, 1, '1', '参保', 1), (10405008, 2, '2', '退保', 2),
    (10405009, 1, '1', '正式工', 1), (10405009, 2, '2', '临时工', 2),
    (10405011, 1, '1', '劳动合同', 1), (10405011, 2, '2', '劳务合同', 2),
    (1040051062, 1, '1', '个人原因', 1), (1040051062, 2, '2', '公司辞退', 2),
    (10400511, 1, '1', '离职时退保', 1),
    (10400515, 1, '0', '变动类别必填', 1),
    (10400530, 1, '0', '档案代码规则', 1),
    (10400550, 1, '1', '黑名单', 1),
    (10405015, 1, '0', '合同编号规则', 1)
) as v(t, i, val, name, o)
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v.t and p."ParamValueID" = v.i);

-- 提醒：2 合同到期(提前 30 天)，3 试用期到期(提前 30 天)
insert into "System_WakeSetup" ("WakeType", "Roles", "RolesName", "TimeType", "BeforeDays")
select v.* from (values (2, ',1,', '系统管理员', 0, 30), (3, ',1,', '系统管理员', 0, 30)) as v(w, r, rn, t, d)
where not exists (select 1 from "System_WakeSetup" x where x."WakeType" = v.w);

insert into "Report_Definition" ("ReportCode", "ReportName", "Columns") values
    ('10400528', '劳动合同明细', 'UserName=姓名,DepartmentName=部门,ContractCode=合同编号,ContractTypeName=合同类型,SignDate=签订日期,BeginDate=开始日期,EndDate=结束日期,StatusName=状态'),
    ('10400525', '人员变动明细', 'UserName=姓名,DepartmentName=部门,TypeName=变动类型,NowDepartmentName=原部门,NewDepartmentName=新部门,NowPostName=原岗位,NewPostName=新岗位,NowBusinessName=原职位,NewBusinessName=新职位,NowSalaryLevelName=原薪资级别,NewSalaryLevelName=新薪资级别,WorkDate=入职日期,ForceDate=生效日期,Summary=备注');

insert into "System_Department" ("DepartmentID", "DepartmentName", "FatherDepartmentID", "AncestorID", "AncestorName", "Status", "OrderID")
select v.* from (values (2200::bigint, '人事部', 1::bigint, '|0|1|', '总公司/人事部', 1, 2200), (2201, '客服部', 1, '|0|1|', '总公司/客服部', 1, 2201)) as v(d, n, f, a, an, s, o)
where not exists (select 1 from "System_Department" x where x."DepartmentID" = v.d);

-- 员工：2200 试用，2201、2202 正式，2203 已离职
insert into "System_Users" ("ID", "UserID", "UserName", "DepartmentID", "UserStatus", "IsDifficulty", "Post", "Business", "SalaryLevel", "PostTitle", "WorkDate", "BeginWorkDate", "Children", "IsSalary", "AssuranceInfo")
select v.id, v.* from (values
    (2200::bigint, '试用员工甲', 2200::bigint, 1::smallint, 1::smallint, 4::bigint, 2::bigint, 1, '110101199001012200', timestamp '2026-06-01', timestamp '2026-09-01', null::timestamp, 1::smallint, '1,2'),
    (2201, '正式员工乙', 2200, 1, 2, 4, 2, 2, '110101199001012201', timestamp '2024-03-01', timestamp '2024-06-01', null, 1, '1,2'),
    (2202, '正式员工丙', 2201, 1, 2, 3, 1, 2, '110101199001012202', timestamp '2023-01-01', timestamp '2023-04-01', null, 1, '1'),
    (2203, '离职员工丁', 2201, 2, 3, 4, 2, 1, '110101199001012203', timestamp '2022-01-01', timestamp '2022-04-01', timestamp '2025-12-31', 0, '1')
) as v(id, n, d, s, df, p, b, sl, pt, wd, bwd, ch, isal, ai)
where not exists (select 1 from "System_Users" x where x."UserID" = v.id);
select setval(pg_get_serial_sequence('"System_Users"', 'UserID'), greatest((select max("UserID") from "System_Users"), 1));
select setval(pg_get_serial_sequence('"System_Users"', 'ID'), greatest((select max("ID") from "System_Users"), 1));
