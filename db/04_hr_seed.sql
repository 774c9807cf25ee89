-- 人事管理(员工档案列表、新增员工)的种子数据：人事管理菜单与权限、参数、两个部门的员工及其变动记录、简历模板

-- 变动记录的离职原因与员工列表视图(变动记录表由 02_users.sql 建立，晚于 02_hr.sql)

-- 员工列表：员工及其部门、性别、岗位、职务、薪资级别、状态、工种的名称，最近的离职(申请)原因；
-- DeptPath 为部门及其上级的路径，按部门查含下级
create or replace view "HR_UserList" as
select u."ID", u."UserID", u."UserName", u."Sex", x."ParamValueName" as "SexName", u."Birthday", u."PostTitle", u."CertificateName", u."RecordCode",
    u."DepartmentID", d."DepartmentName", d."AncestorName", coalesce(d."AncestorID", '|') || u."DepartmentID" || '|' as "DeptPath",
    u."Post", p."ParamValueName" as "PostName", u."Business", b."ParamValueName" as "BusinessName", u."SalaryLevel", s."ParamValueName" as "SalaryLevelName",
    u."WorkDate", u."BeginWorkDate", u."IsDifficulty", t."ParamValueName" as "isDifficultyName", u."userType", y."ParamValueName" as "userTypeName",
    u."residenceType", u."FlowStatus",
    (select c."DimissionReason" from "HR_ChangeDetail" c where c."UserID" = u."UserID" and c."TypeID" in (4, 6) order by c."ID" desc limit 1) as "DimissionReason",
    u."MobilePhone", u."Email", u."EmployeePicPath", u."Remark", u."OrderID"
from "System_Users" u
left join "System_Department" d on d."DepartmentID" = u."DepartmentID"
left join "System_ParamValue" x on x."ParamTypeID" = 6 and x."ParamValueID" = u."Sex"
left join "System_ParamValue" p on p."ParamTypeID" = 30 and p."ParamValueID" = u."Post"
left join "System_ParamValue" b on b."ParamTypeID" = 10400501 and b."ParamValueID" = u."Business"
left join "System_ParamValue" s on s."ParamTypeID" = 27 and s."ParamValueID" = u."SalaryLevel"
left join "System_ParamValue" t on t."ParamTypeID" = 31 and t."ParamValueID" = u."IsDifficulty"
left join "System_ParamValue" y on y."ParamTypeID" = 10405009 and y."ParamValueID" = u."userType";

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('104000', '人事管理', '', '', 1, 0, 4);
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '10400510', '员工档案', '104000', 'OfficeManagement/HumanResource/HumanInfo/UserListIndex.aspx', 2, 1, 10
where not exists (select 1 from "System_Menu" where "MenuID" = '10400510');

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['104000', '10400510']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

-- 6 性别，27 薪资级别，31 员工状态，10405009 工种，10400504 居住类型；开关：10400550/1 按身份证与黑名单判断录用，
-- 10400551/1 显示简历，10400527/1 显示备注与档案编号，10400528/1 显示部门全称，10400529/1 入职自动生成合同，
-- 10400542/1 新增员工的第二步(0 基本信息)
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values
    (6, '性别', 0), (27, '薪资级别', 0), (31, '员工状态', 0), (10405009, '工种', 0), (10400504, '居住类型', 0),
    (10400550, '录用时判断黑名单', 1), (10400551, '显示简历', 1), (10400527, '备注是否显示', 1),
    (10400528, '显示部门全称', 1), (10400529, '入职自动生成合同', 1), (10400542, '新增员工第二步', 1)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select t, v, pv, n, o from (values
    (6, 1, '1', '男', 1), (6, 2, '2', '女', 2),
    (27, 1, '1', '一级', 1), (27, 2, '2', '二级', 2), (27, 3, '3', '三级', 3),
    (31, -1, '-1', '新进', 1), (31, 1, '1', '试用', 2), (31, 2, '2', '正式', 3), (31, 3, '3', '离职', 4),
    (10405009, 1, '1', '管理', 1), (10405009, 2, '2', '技术', 2), (10405009, 3, '3', '操作', 3),
    (10400504, 1, '1', '本地', 1), (10400504, 2, '2', '外地', 2),
    (10400550, 1, '1', '录用时判断黑名单', 1), (10400551, 1, '1', '显示简历', 1), (10400527, 1, '1', '备注是否显示', 1),
    (10400528, 1, '0', '显示部门全称', 1), (10400529, 1, '0', '入职自动生成合同', 1), (10400542, 1, '0', '新增员工第二步', 1)
) x(t, v, pv, n, o)
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = x.t and p."ParamValueID" = x.v);

insert into "System_Department" ("DepartmentID", "DepartmentName", "FatherDepartmentID", "AncestorID", "AncestorName", "Status", "OrderID")
select d, n, 1, '|0|1|', '总公司-' || n, 1, d from (values (2001, '人事部'), (2002, '市场部')) x(d, n)
where not exists (select 1 from "System_Department" where "DepartmentID" = x.d);

-- 王芳 正式，赵强 试用，孙丽 新进(资料齐全，可入职)，周杰 离职，吴敏 正式且离职申请中
insert into "System_Users" ("ID", "UserID", "UserName", "Sex", "Birthday", "PostTitle", "CertificateName", "DepartmentID", "Post", "Business",
    "SalaryLevel", "IsDifficulty", "UserStatus", "WorkDate", "BeginWorkDate", "FlowStatus", "userType", "OrderID", "Remark") values
    (2001, 2001, '王芳', 2, '1988-05-12', '110101198805122001', 'HR2001', 2001, 4, 3, 2, 2, 1, '2020-03-01', '2020-06-01', null, 1, 2001, '人事专员'),
    (2002, 2002, '赵强', 1, '1995-09-03', '110101199509032002', 'HR2002', 2001, 4, 3, 1, 1, 1, '2026-10-01', current_date + 19, null, 2, 2002, null),
    (2003, 2003, '孙丽', 2, '1998-01-20', '110101199801202003', null, 2002, 4, 3, 1, -1, 1, '2026-12-01', null, null, 3, 2003, null),
    (2004, 2004, '周杰', 1, '1990-07-07', '110101199007072004', 'HR2004', 2002, 4, 3, 1, 3, 2, '2019-04-01', '2019-07-01', null, 3, 2004, null),
    (2005, 2005, '吴敏', 2, '1992-11-30', '110101199211302005', 'HR2005', 2002, 3, 2, 3, 2, 1, '2021-02-01', '2021-05-01', '61', 1, 2005, null);

select setval(pg_get_serial_sequence('"System_Users"', 'ID'), (select max("ID") from "System_Users"));
select setval(pg_get_serial_sequence('"System_Users"', 'UserID'), (select max("UserID") from "System_Users"));

insert into "HR_ChangeDetail" ("TypeID", "Title", "UserID", "NewDep", "NewPost", "NewBusiness", "NewSalaryLevel", "Remark", "ForceDate", "OpUserID", "DimissionReason") values
    (1, '王芳入职', 2001, 2001, 4, 3, 2, '员工入职', '2020-03-01', 1, null),
    (2, '王芳转正', 2001, null, null, null, null, '员工转正', '2020-06-01', 1, null),
    (1, '赵强入职', 2002, 2001, 4, 3, 1, '员工入职', '2026-10-01', 1, null),
    (1, '周杰入职', 2004, 2002, 4, 3, 1, '员工入职', '2019-04-01', 1, null),
    (4, '周杰离职', 2004, null, null, null, null, '员工离职', '2024-08-31', 1, '个人发展'),
    (1, '吴敏入职', 2005, 2002, 3, 2, 3, '员工入职', '2021-02-01', 1, null),
    (6, '吴敏离职申请', 2005, null, null, null, null, '离职申请', '2027-01-31', 1, '家庭原因');
update "HR_ChangeDetail" set "certificateName" = 'HR2004' where "UserID" = 2004 and "TypeID" = 4;   -- 离职记下的工号，复职时取回

insert into "hr_education" ("UserId", "graduateDate", "graduateSchool", "graduateMajor") values
    (2001, '2010-07', '北京大学', '人力资源管理');

-- 员工列表的列标题(同名的第二列以 2 结尾)
insert into "System_GridColumn" ("MenuID", "ColumnEN", "ColumnCN", "IsShow", "OrderID")
select 10400510, e, c, 1, o from (values
    ('UserID', '选', 1), ('ID', '序号', 2), ('UserID2', '查看', 3), ('Action', '操作', 4), ('UserName', '姓名', 5),
    ('CertificateName', '工号', 6), ('RecordCode', '档案编号', 7), ('DepartmentName', '部门', 8), ('PostName', '岗位', 9),
    ('WorkDate', '入职日期', 10), ('BusinessName', '职务', 11), ('userTypeName', '工种', 12), ('SalaryLevelName', '薪资等级', 13),
    ('isDifficultyName', '状态', 14), ('DimissionReason', '离职原因', 15), ('remark', '备注', 16)
) x(e, c, o)
where not exists (select 1 from "System_GridColumn" g where g."MenuID" = 10400510 and g."ColumnEN" = x.e);

-- 员工简历模板
insert into "Report_Definition" ("MenuID", "ReportName", "Template")
select '10400510', '员工简历', '<table class="resume" cellspacing="0" cellpadding="3" style="border:2px solid #000;width:720px">
<tr><td class="TD2">姓名</td><td class="TD2">{UserName}</td><td class="TD2">性别</td><td class="TD2">{SexName}</td><td class="TD2" rowspan="3">{EmployeePicFullPath}</td></tr>
<tr><td class="TD2">出生日期</td><td class="TD2">{Birthday}</td><td class="TD2">身份证号</td><td class="TD2">{PostTitle}</td></tr>
<tr><td class="TD2">部门</td><td class="TD2">{AncestorName}</td><td class="TD2">岗位/职务</td><td class="TD2">{PostName} {BusinessName}</td></tr>
<tr><td class="TD2">入职日期</td><td class="TD2">{WorkDate}</td><td class="TD2">状态</td><td class="TD2" colspan="2">{isDifficultyName}</td></tr>
</table>
<h4>教育背景</h4><table cellspacing="0" style="width:720px"><tr><th>毕业时间</th><th>学校</th><th>专业</th><th>学历</th><th>备注</th></tr>{EducationInfo}</table>
<h4>家庭成员</h4><table cellspacing="0" style="width:720px"><tr><th>关系</th><th>姓名</th><th>年龄</th><th>工作单位</th><th>职务</th><th>电话</th></tr>{FamilyInfo}</table>
<h4>工作经历</h4><table cellspacing="0" style="width:720px"><tr><th>时间</th><th>单位</th><th>部门</th><th>职务</th><th>证明人</th><th>离职原因</th><th>备注</th></tr>{WorkExperienceInfo}</table>
<h4>本公司任职</h4><table cellspacing="0" style="width:720px"><tr><th>时间</th><th>部门</th><th>职务</th><th>说明</th></tr>{WorkChangeInfo}</table>
<h4>培训情况</h4><table cellspacing="0" style="width:720px"><tr><th>时间</th><th>培训内容</th><th>培训单位</th><th>证书</th></tr>{TrainExperienceInfo}</table>
<h4>资格证书</h4><table cellspacing="0" style="width:720px"><tr><th>类别/等级</th><th>证书编号</th><th>证书名称</th><th>发证单位</th><th>取得日期</th><th>有效期</th></tr>{CertificateInfo}</table>'
where not exists (select 1 from "Report_Definition" where "MenuID" = '10400510');

-- 试用期到期提前 30 天提醒(员工列表 action=Trial)
insert into "System_WakeSetup" ("WakeType", "Roles", "RolesName", "TimeType", "BeforeDays")
select 3, ',1,', '系统管理员', 0, 30 where not exists (select 1 from "System_WakeSetup" where "WakeType" = 3);
