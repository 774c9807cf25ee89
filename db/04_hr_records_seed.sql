-- 人事记录的种子：字典、员工(2300-2399)、证书、奖惩、考核、培训、学习、手续、日志、列设置、报表模板、菜单

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select v.* from (values
    (6, 1, '1', '男', 1), (6, 2, '2', '女', 2),
    (3, 1, '1', '是', 1), (3, 2, '0', '否', 2),
    (10405010, 1, '1', '职业资格', 1), (10405010, 2, '2', '特种作业', 2),
    (10400506, 1, '1', '档案转移', 1), (10400506, 2, '2', '社保转移', 2),
    (10405013, 1, '1', '课程考核', 1)
) v("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v."ParamTypeID" and p."ParamValueID" = v."ParamValueID");

-- 证书名称为证书类型的下级，证书级别为证书名称的下级
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "fatherParamTypeID", "fatherParamValueID")
select v.* from (values
    (10400537, 2301, '2301', '电工证', 1, '1', '0'), (10400537, 2302, '2302', '会计证', 2, '1', '0'),
    (10400538, 2301, '2301', '初级', 1, '1', '2301'), (10400538, 2302, '2302', '高级', 2, '1', '2301')
) v("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "fatherParamTypeID", "fatherParamValueID")
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v."ParamTypeID" and p."ParamValueID" = v."ParamValueID");

insert into "System_Department" ("DepartmentID", "DepartmentName", "FatherDepartmentID", "AncestorID", "AncestorName", "Status", "OrderID")
select 2301, '人事档案部', 1, '|0|1|', '总公司-人事档案部', 1, 23
where not exists (select 1 from "System_Department" where "DepartmentID" = 2301);

-- 员工：在职(正式、试用)、新员工、离职；2301 明天生日
insert into "System_Users" ("ID", "UserID", "UserName", "DepartmentID", "UserStatus", "IsDifficulty", "Sex", "Birthday", "Post", "Business",
    "WorkDate", "BeginWorkDate", "MobilePhone", "PostTitle", "homePlace", "OrderID")
select v.* from (values
    (2301, 2301, '档案甲', 2301, 1, 2, 1, (current_date + 1 - interval '30 years')::timestamp, 4, 3, timestamp '2020-03-01', timestamp '2020-06-01', '13900002301', '110101199001012301', '江苏南京', 2301),
    (2302, 2302, '档案乙', 2301, 1, 1, 2, timestamp '1992-05-20', 4, 3, timestamp '2026-10-01', (current_date + 10)::timestamp, '13900002302', '110101199205202302', '浙江杭州', 2302),
    (2303, 2303, '档案丙', 2301, 1, -1, 1, timestamp '1995-08-08', 4, 3, null, (current_date + 30)::timestamp, '13900002303', '110101199508082303', '江苏苏州', 2303),
    (2304, 2304, '档案丁', 2301, 2, 3, 2, timestamp '1985-11-11', 4, 3, timestamp '2015-01-01', timestamp '2015-04-01', '13900002304', '110101198511112304', '上海', 2304)
) v("ID", "UserID", "UserName", "DepartmentID", "UserStatus", "IsDifficulty", "Sex", "Birthday", "Post", "Business", "WorkDate", "BeginWorkDate", "MobilePhone", "PostTitle", "homePlace", "OrderID")
where not exists (select 1 from "System_Users" u where u."UserID" = v."UserID");
select setval(pg_get_serial_sequence('"System_Users"', 'ID'), greatest((select max("ID") from "System_Users"), 2399));
select setval(pg_get_serial_sequence('"System_Users"', 'UserID'), greatest((select max("UserID") from "System_Users"), 2399));

-- 2301 须签合同而未签，2302 登记了养老而未办，2304 离职而医疗未停
update "System_Users" set "IsContract" = 1 where "UserID" = 2301;
update "System_Users" set "AssuranceInfo" = '1' where "UserID" = 2302;
update "System_Users" set "AssuranceInfo" = '2' where "UserID" = 2304;
insert into "HR_Insurance" ("UserID", "InsuranceType", "InsuranceInfo", "EndDate") values (2304, '2', 1, timestamp '2015-02-01');

-- 转正(3)与证书到期(4)的提醒设置
insert into "System_WakeSetup" ("WakeType", "Roles", "RolesName", "TimeType", "BeforeDays")
select v.* from (values (3, ',1,', '系统管理员', 0, 30), (4, ',1,', '系统管理员', 0, 30)) v("WakeType", "Roles", "RolesName", "TimeType", "BeforeDays")
where not exists (select 1 from "System_WakeSetup" w where w."WakeType" = v."WakeType");

-- 证书：2301 的电工证在库，2302 的会计证已过期
insert into "HR_Certificate" ("UserID", "CertificateType", "CertificateName", "CertificateLevel", "CertificateNo", "TransferDate", "ValidDateStart", "ValidDate", "isBorrowed", "reimburseAmount", "deductionAmount")
values (2301, 1, 2301, 2302, 'ZS-2301', timestamp '2024-01-10', timestamp '2024-01-01', timestamp '2029-12-31', 0, 300, 0),
    (2302, 1, 2302, 2301, 'ZS-2302', timestamp '2020-02-01', timestamp '2020-01-01', timestamp '2025-12-31', 0, 0, 100);

insert into "HR_ProcedureInfo" values (2301, '1', '南京市人才中心', timestamp '2020-03-05', 1, 1, now(), '档案转入');

insert into "HR_PunishmentsType" ("PunishmentsTypeID", "PunishmentsName") values (1, '嘉奖'), (2, '警告') on conflict do nothing;
insert into "HR_Punishments" ("UserID", "PunishmentsTypeID", "PunishmentsTitle", "Depict", "Deal", "PunishmentsDate")
values (2301, 1, '年度优秀员工', '全年无差错', '奖金 1000 元', timestamp '2025-12-20');

insert into "HR_AssessList" ("AssessListID", "AssessListName") values (1, '年度考核表'), (2, '试用期考核表') on conflict do nothing;
insert into "HR_AssessListItem" ("AssessListID", "ItemName", "MaxScore", "OrderID") values (1, '工作业绩', 60, 1), (1, '工作态度', 40, 2);
insert into "HR_AssessOf" ("AssessID", "AssessOfName", "BeginDate", "EndDate", "AssessDate", "DepartmentID", "PostID", "UserID", "AssessUserID", "Score", "Remark")
values (1, '2025 年度考核', timestamp '2025-01-01', timestamp '2025-12-31', timestamp '2026-01-10', 2301, 4, 1, 2301, 88, '良好');
insert into "HR_AssessOfScore" ("AssessOfID", "ItemID", "Score")
select o."ID", i."ItemID", case i."OrderID" when 1 then 52 else 36 end from "HR_AssessOf" o, "HR_AssessListItem" i
where o."AssessOfName" = '2025 年度考核' and i."AssessListID" = 1;

insert into "HR_Traininglesson" ("lessonId", "lessonName") values (1, '安全生产'), (2, '服务礼仪') on conflict do nothing;
insert into "HR_TrainingUserAssess" ("userId", "lessonId", "Score", "AssessDate", "Remark") values (2301, 1, 92, timestamp '2025-06-01', '合格');
insert into "HR_UserTraining" ("UserID", "DepartmentId", "DepartmentName", "PostID", "TrainingDate", "TrainingCompany", "TrainingType", "TrainingContent", "TrainingResult", "IsCertificate", "Remark")
values (2301, 2301, '总公司-人事档案部', 4, timestamp '2025-03-15', '市安全培训中心', '脱产', '安全生产法规', '考试合格', '有', '');
insert into "HR_TrainingLayout" ("LayoutID", "LayoutYear", "LayoutMonth", "LayoutName") values (1, 2026, 3, '新员工入职培训'), (2, 2026, 6, '消防演练') on conflict do nothing;
insert into "HR_TrainingTeacher" ("TeacherID", "TeacherName", "IsIn") values (1, '王讲师', 1), (2, '外聘赵老师', 0) on conflict do nothing;

insert into "Train_StudyClass" ("ID", "StudyClassName", "PeriodScore", "CreditScore", "BeginDate", "Status") values (1, '新员工学习班', 5, 2, timestamp '2026-01-05', 1) on conflict do nothing;
insert into "Train_StudyClassStudy" ("ClassID", "UserID", "AppTime", "FinishDate", "StudiesMinute", "Status") values (1, 2301, timestamp '2026-01-04 09:00', timestamp '2026-01-09 17:00', 600, 2);
insert into "Train_Lesson" ("ID", "LessonName", "ClassID", "AttendScore", "Status") values (1, '企业文化', '01', 2, 1) on conflict do nothing;
insert into "Train_LessonStudy" ("LessonID", "UserID", "StudiesMinute", "FinishDate", "Score", "Status") values (1, 2301, 90, timestamp '2026-01-06 11:00', 95, 2);

insert into "System_OperationLog" ("UserID", "Summary", "TypeID", "OperatorDate", "IP", "MenuID", "KeyName", "KeyValue")
values (1, '修改员工档案：手机号码改为 13900002301', 1, timestamp '2026-01-02 10:00', '127.0.0.1', '10400510', 'UserID', 2301);

insert into "System_Area" ("AreaCode", "AreaName", "ParentAreaCode", "OrderID")
select v.* from (values ('32', '江苏省', '0001', 1), ('3201', '南京市', '32', 1), ('320102', '玄武区', '3201', 1), ('33', '浙江省', '0001', 2))
    v("AreaCode", "AreaName", "ParentAreaCode", "OrderID")
where not exists (select 1 from "System_Area" a where a."AreaCode" = v."AreaCode");

-- 高级查询(菜单 10400520)的列
insert into "System_GridColumn" ("MenuID", "ColumnEN", "ColumnCN", "IsShow", "OrderID")
select 10400520, v.* from (values ('DepartmentName', '部门', 1, 1), ('UserName', '姓名', 1, 2), ('SexName', '性别', 1, 3), ('PostName', '岗位', 1, 4),
    ('isDifficultyName', '状态', 1, 5), ('workDate', '入职日期', 1, 6), ('BeginWorkDate', '转正日期', 1, 7), ('mobilephone', '手机号码', 1, 8),
    ('birthday', '出生年月', 0, 9), ('homeplace', '籍贯', 0, 10), ('Children', '最后工作日', 0, 11))
    v("ColumnEN", "ColumnCN", "IsShow", "OrderID")
where not exists (select 1 from "System_GridColumn" g where g."MenuID" = 10400520 and g."ColumnEN" = v."ColumnEN");

-- 证书到期一览的打印模板
insert into "Report_Definition" ("MenuID", "ReportName", "Template")
select '10409005', '证书到期一览', '<table border="1" cellspacing="0"><tr><th>姓名</th><th>证书</th><th>编号</th><th>有效期至</th></tr><!--row--><tr><td>{UserName}</td><td>{CertificateNameName}</td><td>{CertificateNo}</td><td>{ValidDate}</td></tr><!--row--></table>'
where not exists (select 1 from "Report_Definition" where "MenuID" = '10409005');

-- 菜单(人事管理 104000 之下)与管理员的权限
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('10400540', '证书管理', '104000', 'OfficeManagement/HumanResource/HumanInfo/UserCertificateIndex.aspx', 2, 1, 40),
    ('10400520', '高级查询', '104000', 'OfficeManagement/HumanResource/HumanInfo/UserMuster.aspx', 2, 1, 20),
    ('104023', '月度结薪', '104000', 'OfficeManagement/HumanResource/MonthClosing/MonthClosingIndex.aspx', 2, 1, 230)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, v.m, '11111', 0 from (values ('10400540'), ('10400520'), ('104023')) v(m)
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = v.m);

-- 管理员可见员工档案的薪资等级
insert into "System_PageControlRoleRights" ("RoleID", "PageControlID", "ReadRight", "ModifyRight")
select 1, c."ID", 1, 1 from "System_PageControl" c
where c."PageID" = '10400510_01' and not exists (select 1 from "System_PageControlRoleRights" r where r."RoleID" = 1 and r."PageControlID" = c."ID");
