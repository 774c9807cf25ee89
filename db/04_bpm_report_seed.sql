-- 工作流报表：按流程统计期间内发起的任务数(表格，流程名链接到明细)、同一统计的柱状图、任务明细(任务号链接到查看表单)；
-- 办公管理下的报表菜单与管理员角色的权限
insert into "BPM_Report" ("ReportPath", "FolderName", "SelectCommand", "ViewType", "PageItems", "ReportTitle", "XAxisColumnName", "OrderID")
select v.* from (values
    ('/流程任务统计', '', 'select ProcessName, count(*) as Total, sum(case when State=''Running'' then 1 else 0 end) as Running,
 sum(case when State=''Approved'' then 1 else 0 end) as Approved, sum(case when State=''Rejected'' then 1 else 0 end) as Rejected
 from BPM_Task where State is not null and CreateAt between @BeginDate and @EndDate and (isnull(@ProcessName, '''') = '''' or ProcessName like ''%'' + @ProcessName + ''%'')
 group by ProcessName order by ProcessName', 'Default', 20, '', '', 1),
    ('/流程任务统计图', '', 'select ProcessName, count(*) as Total, sum(case when State=''Approved'' then 1 else 0 end) as Approved
 from BPM_Task where State is not null and CreateAt between @BeginDate and @EndDate and (isnull(@ProcessName, '''') = '''' or ProcessName like ''%'' + @ProcessName + ''%'')
 group by ProcessName order by ProcessName', 'Column', 20, '流程任务统计', 'ProcessName', 2),
    ('/流程任务明细', '', 'select TaskID, SerialNum, ProcessName, Description, OwnerAccount, State, CreateAt
 from BPM_Task where State is not null and CreateAt between @BeginDate and @EndDate and (isnull(@ProcessName, '''') = '''' or ProcessName like ''%'' + @ProcessName + ''%'')
 order by CreateAt, TaskID', 'Default', 20, '', '', 3)
) v("ReportPath", "FolderName", "SelectCommand", "ViewType", "PageItems", "ReportTitle", "XAxisColumnName", "OrderID")
where not exists (select 1 from "BPM_Report" r where r."ReportPath" = v."ReportPath");

insert into "BPM_ReportParameter" ("ID", "ReportPath", "Name", "DisplayName", "TypeCode", "BindType", "OrderID")
select v.* from (values
    (6500, '/流程任务统计', 'BeginDate', '开始', 'DateTime', 'PeriodBegin', 1), (6501, '/流程任务统计', 'EndDate', '结束', 'DateTime', 'PeriodEnd', 2),
    (6502, '/流程任务统计', 'ProcessName', '流程', 'String', 'QuickSearch', 3),
    (6503, '/流程任务统计图', 'BeginDate', '开始', 'DateTime', 'PeriodBegin', 1), (6504, '/流程任务统计图', 'EndDate', '结束', 'DateTime', 'PeriodEnd', 2),
    (6505, '/流程任务统计图', 'ProcessName', '流程', 'String', 'QuickSearch', 3),
    (6506, '/流程任务明细', 'BeginDate', '开始', 'DateTime', 'PeriodBegin', 1), (6507, '/流程任务明细', 'EndDate', '结束', 'DateTime', 'PeriodEnd', 2),
    (6508, '/流程任务明细', 'ProcessName', '流程', 'String', 'QuickSearch', 3)
) v("ID", "ReportPath", "Name", "DisplayName", "TypeCode", "BindType", "OrderID")
where not exists (select 1 from "BPM_ReportParameter" p where p."ID" = v."ID");
select setval(pg_get_serial_sequence('"BPM_ReportParameter"', 'ID'), greatest((select max("ID") from "BPM_ReportParameter"), 1));

insert into "BPM_ReportColumn" ("ID", "ReportPath", "ColumnName", "DisplayName", "DataType", "LinkType", "LinkTo", "ParameterMaps", "IsSeries", "SeriesColor", "OrderID")
select v.* from (values
    (6500, '/流程任务统计', 'ProcessName', '流程', 'String', 'Report', '/流程任务明细', 'ProcessName=ProcessName', 0, '', 1),
    (6501, '/流程任务统计', 'Total', '任务数', 'Int32', 'None', '', '', 0, '', 2),
    (6502, '/流程任务统计', 'Running', '处理中', 'Int32', 'None', '', '', 0, '', 3),
    (6503, '/流程任务统计', 'Approved', '已通过', 'Int32', 'None', '', '', 0, '', 4),
    (6504, '/流程任务统计', 'Rejected', '已拒绝', 'Int32', 'None', '', '', 0, '', 5),
    (6505, '/流程任务统计图', 'ProcessName', '流程', 'String', 'None', '', '', 0, '', 1),
    (6506, '/流程任务统计图', 'Total', '任务数', 'Int32', 'None', '', '', 1, '#4472C4', 2),
    (6507, '/流程任务统计图', 'Approved', '已通过', 'Int32', 'None', '', '', 1, '#70AD47', 3),
    (6508, '/流程任务明细', 'TaskID', '任务号', 'Int32', 'None', '', '', 0, '', 1),
    (6509, '/流程任务明细', 'SerialNum', '流水号', 'String', 'None', '', '', 0, '', 2),
    (6510, '/流程任务明细', 'ProcessName', '流程', 'String', 'None', '', '', 0, '', 3),
    (6511, '/流程任务明细', 'Description', '说明', 'String', 'None', '', '', 0, '', 4),
    (6512, '/流程任务明细', 'OwnerAccount', '发起人', 'String', 'None', '', '', 0, '', 5),
    (6513, '/流程任务明细', 'State', '状态', 'String', 'None', '', '', 0, '', 6),
    (6514, '/流程任务明细', 'CreateAt', '发起时间', 'DateTime', 'None', '', '', 0, '', 7)
) v("ID", "ReportPath", "ColumnName", "DisplayName", "DataType", "LinkType", "LinkTo", "ParameterMaps", "IsSeries", "SeriesColor", "OrderID")
where not exists (select 1 from "BPM_ReportColumn" c where c."ID" = v."ID");
select setval(pg_get_serial_sequence('"BPM_ReportColumn"', 'ID'), greatest((select max("ID") from "BPM_ReportColumn"), 1));

-- 已办结的请假申请：2020 年 3 月两条通过、一条拒绝，4 月一条处理中(报表按期间统计它们)
insert into "BPM_Task" ("TaskID", "ProcessName", "Description", "OwnerAccount", "Account", "SerialNum", "State", "CreateAt", "FinishAt", "Finished", "StepID", "StepName", "FormData")
select v.* from (values
    (6500, '请假申请', '年假', 'admin', 'admin', 'QJ202003050001', 'Approved', timestamp '2020-03-05 09:00', timestamp '2020-03-06 10:00', 1, 6501, '审批',
     '<FormData><Leave><Title>年假</Title><Days>3</Days><Reason>回家探亲</Reason></Leave></FormData>'),
    (6501, '请假申请', '病假', 'admin', 'admin', 'QJ202003120001', 'Approved', timestamp '2020-03-12 09:00', timestamp '2020-03-12 15:00', 1, 6503, '审批',
     '<FormData><Leave><Title>病假</Title><Days>1</Days><Reason>感冒</Reason></Leave></FormData>'),
    (6502, '请假申请', '事假', 'admin', 'admin', 'QJ202003200001', 'Rejected', timestamp '2020-03-20 09:00', timestamp '2020-03-20 11:00', 1, 6505, '审批',
     '<FormData><Leave><Title>事假</Title><Days>5</Days><Reason>私事</Reason></Leave></FormData>'),
    (6503, '请假申请', '调休', 'admin', 'admin', 'QJ202004020001', 'Running', timestamp '2020-04-02 09:00', null::timestamp, 0, 6507, '审批',
     '<FormData><Leave><Title>调休</Title><Days>1</Days><Reason>加班调休</Reason></Leave></FormData>'),
-- 施工单、墓型施工单与落葬单(db/04_construction_seed.sql)的任务
    (5500, '墓位施工单', '钱先人墓碑施工', 'admin', 'admin', 'MB' || to_char(current_date, 'YYYYMMDD') || '5500', 'Running', current_date - 10, null, 0, 6511, '工程确认',
     '<FormData><Lmgl_BPM_TombConstruction><Proposer>钱建墓</Proposer><TombAddress>安息园-安区-1号</TombAddress><ConstructionContent>立碑刻字</ConstructionContent></Lmgl_BPM_TombConstruction></FormData>'),
    (5501, '墓位施工单', '钱先人碑文刻字', 'admin', 'admin', 'MB' || to_char(current_date, 'YYYYMMDD') || '5501', 'Approved', current_date - 30, current_date - 5, 1, 6516, '客户验收',
     '<FormData><Lmgl_BPM_TombConstruction><Proposer>钱建墓</Proposer><TombAddress>安息园-安区-2号</TombAddress><ConstructionContent>刻字</ConstructionContent></Lmgl_BPM_TombConstruction></FormData>'),
    (5520, '落葬单', '钱先人落葬', 'admin', 'admin', 'LZ' || to_char(current_date, 'YYYYMMDD') || '5520', 'Approved', current_date - 3, current_date - 1, 1, 6518, '审批',
     '<FormData><Lmgl_BPM_Bury><Proposer>钱建墓</Proposer><TombAddress>安息园-安区-2号</TombAddress><BuryContent>骨灰安放，家属十人</BuryContent></Lmgl_BPM_Bury></FormData>')
) v("TaskID", "ProcessName", "Description", "OwnerAccount", "Account", "SerialNum", "State", "CreateAt", "FinishAt", "Finished", "StepID", "StepName", "FormData")
where not exists (select 1 from "BPM_Task" t where t."TaskID" = v."TaskID");
select setval(pg_get_serial_sequence('"BPM_Task"', 'TaskID'), greatest((select max("TaskID") from "BPM_Task"), 1));

insert into "BPM_TaskStep" ("StepID", "TaskID", "NodeName", "OwnerAccount", "RecipientAccount", "HandlerAccount", "SelAction", "Comments", "Finished", "ReceiveAt", "FinishAt")
select v.* from (values
    (6500, 6500, '申请', 'admin', 'admin', 'admin', '提交', '请批准', 1, timestamp '2020-03-05 09:00', timestamp '2020-03-05 09:00'),
    (6501, 6500, '审批', 'admin', 'admin', 'admin', '同意', '同意休假', 1, timestamp '2020-03-05 09:00', timestamp '2020-03-06 10:00'),
    (6502, 6501, '申请', 'admin', 'admin', 'admin', '提交', '', 1, timestamp '2020-03-12 09:00', timestamp '2020-03-12 09:00'),
    (6503, 6501, '审批', 'admin', 'admin', 'admin', '同意', '', 1, timestamp '2020-03-12 09:00', timestamp '2020-03-12 15:00'),
    (6504, 6502, '申请', 'admin', 'admin', 'admin', '提交', '', 1, timestamp '2020-03-20 09:00', timestamp '2020-03-20 09:00'),
    (6505, 6502, '审批', 'admin', 'admin', 'admin', '拒绝', '工作繁忙', 1, timestamp '2020-03-20 09:00', timestamp '2020-03-20 11:00'),
    (6506, 6503, '申请', 'admin', 'admin', 'admin', '提交', '', 1, timestamp '2020-04-02 09:00', timestamp '2020-04-02 09:00'),
    (6507, 6503, '审批', 'admin', 'admin', null, null, null, 0, timestamp '2020-04-02 09:00', null),
    (6510, 5500, '申请', 'admin', 'admin', 'admin', '提交', '', 1, current_date - 10, current_date - 10),
    (6511, 5500, '工程确认', 'admin', 'admin', null, null, null, 0, current_date - 10, null),
    (6512, 5501, '申请', 'admin', 'admin', 'admin', '提交', '', 1, current_date - 30, current_date - 30),
    (6513, 5501, '工程施工', 'admin', 'admin', 'admin', '同意', '已按设计图完工', 1, current_date - 30, current_date - 8),
    (6514, 5501, '工程部验收', 'admin', 'admin', 'admin', '同意', '验收合格', 1, current_date - 8, current_date - 7),
    (6515, 5501, '营销部验收', 'admin', 'admin', 'admin', '同意', '碑文无误', 1, current_date - 7, current_date - 6),
    (6516, 5501, '客户验收', 'admin', 'admin', 'admin', '同意', '客户满意', 1, current_date - 6, current_date - 5),
    (6517, 5520, '申请', 'admin', 'admin', 'admin', '提交', '', 1, current_date - 3, current_date - 3),
    (6518, 5520, '审批', 'admin', 'admin', 'admin', '同意', '按期落葬', 1, current_date - 3, current_date - 1)
) v("StepID", "TaskID", "NodeName", "OwnerAccount", "RecipientAccount", "HandlerAccount", "SelAction", "Comments", "Finished", "ReceiveAt", "FinishAt")
where not exists (select 1 from "BPM_TaskStep" s where s."StepID" = v."StepID");
select setval(pg_get_serial_sequence('"BPM_TaskStep"', 'StepID'), greatest((select max("StepID") from "BPM_TaskStep"), 1));

-- 施工单的设计图(碑文确认单与新施工单打印)
insert into "Lmgl_BPM_TombConstructionDesignPic" ("ID", "TaskID", "PicTitle", "PicUrl")
select v.* from (values (6500, 5501, '正面碑文', '慈母之墓.jpg')) v("ID", "TaskID", "PicTitle", "PicUrl")
where not exists (select 1 from "Lmgl_BPM_TombConstructionDesignPic" p where p."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_BPM_TombConstructionDesignPic"', 'ID'), greatest((select max("ID") from "Lmgl_BPM_TombConstructionDesignPic"), 1));

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '10105090', '流程报表', '101000', 'BPMSite/Reports/Default.aspx', 2, 1, 59
where not exists (select 1 from "System_Menu" m where m."MenuID" = '10105090');

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, '10105090', '11111', 0
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = '10105090');
