-- 陵园业务流程(表单 BPMSite/Forms/Tomb.aspx)：换墓、退墓申请(申请、审批)，墓位施工单、墓型施工单、落葬单(申请、确认、完工)；
-- 业务(菜单号)与流程的设置，业务类别(参数 100802)，系统管理下的业务流程设置与办公管理下的处理下一待办、全部流程
insert into "BPM_Process" ("ProcessName", "FolderName", "PostForm", "ProcessForm", "ReadForm", "SNPrefix", "OrderID")
select v.n, '陵园业务', '../../BPMSite/Forms/Tomb.aspx', '../../BPMSite/Forms/Tomb.aspx', '../../BPMSite/Forms/Tomb.aspx', v.p, v.o
from (values ('换墓申请', 'HM', 11), ('退墓申请', 'TM', 12), ('墓位施工单', 'SG', 13), ('墓型施工单', 'MX', 14), ('落葬单', 'LZ', 15)) v(n, p, o)
where not exists (select 1 from "BPM_Process" x where x."ProcessName" = v.n);

insert into "BPM_ProcessNode" ("ID", "ProcessName", "NodeName", "OrderID", "Participant", "X", "Y")
select v."ID", v.p, v.n, v.o, v.a, 40 + 200 * (v.o - 1), 40
from (values (7000, '换墓申请', '申请', 1, null::varchar), (7001, '换墓申请', '审批', 2, 'admin'),
    (7002, '退墓申请', '申请', 1, null), (7003, '退墓申请', '审批', 2, 'admin'),
    (7004, '墓位施工单', '申请', 1, null), (7005, '墓位施工单', '工程确认', 2, 'admin'), (7006, '墓位施工单', '完工', 3, 'admin'),
    (7007, '墓型施工单', '申请', 1, null), (7008, '墓型施工单', '工程确认', 2, 'admin'), (7009, '墓型施工单', '完工', 3, 'admin'),
    (7010, '落葬单', '申请', 1, null), (7011, '落葬单', '确认', 2, 'admin'), (7012, '落葬单', '完成', 3, 'admin')) v("ID", p, n, o, a)
where not exists (select 1 from "BPM_ProcessNode" x where x."ID" = v."ID");

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamInModel", "ParamType") values (100802, '业务类别', '系统管理', 1)
on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select 100802, v.i, v.i::varchar, v.n, v.i from (values (1, '人事管理'), (2, '墓园销售'), (3, '客户服务'), (4, '工程管理')) v(i, n)
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = 100802 and p."ParamValueID" = v.i);

insert into "BPM_Business2BPM" ("BusinessCode", "BusinessName", "StyleName", "StyleID", "Status")
select v.c, v.n, v.s, v.i, 1 from (values (201535, '换墓', '墓园销售', 2), (201540, '退墓', '墓园销售', 2), (201810, '墓位施工单', '客户服务', 3),
    (202515, '墓型施工', '工程管理', 4), (202520, '落葬', '工程管理', 4)) v(c, n, s, i)
where not exists (select 1 from "BPM_Business2BPM" x where x."BusinessCode" = v.c);
insert into "BPM_Business2BPMProcess" ("BusinessCode", "ProcessName")
select v.c, v.n from (values (201535, '换墓申请'), (201540, '退墓申请'), (201810, '墓位施工单'), (202515, '墓型施工单'), (202520, '落葬单')) v(c, n)
where not exists (select 1 from "BPM_Business2BPMProcess" x where x."BusinessCode" = v.c and x."ProcessName" = v.n);

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('100870', '业务流程设置', '100000', 'BPMSite/WorkFlow/Business2BPMIndex.aspx', 2, 1, 87),
    ('10105070', '处理下一待办', '101000', 'BPMSite/WorkFlow/GotoNextTask.aspx', 2, 1, 55),
    ('10105071', '全部流程', '101000', 'BPMSite/WorkFlow/TreePostList.aspx', 2, 1, 56)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['100870', '10105070', '10105071']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

-- 一张投诉处理单(任务 7000)的费用
insert into "BPM_投诉处理单" ("TaskID", "维修级别", "费用确认_维修费用_公司承担", "费用确认_合计", "费用确认_支付日期")
select 7000, '一般', 100, 100, current_date where not exists (select 1 from "BPM_投诉处理单" where "TaskID" = 7000);

-- 换墓、退墓、施工与落葬流程的示例：陵园永安园 7000 -> 东区 7001 -> 墓位 7011(已售)、7012(可售)，买受人孙换墓 7000
insert into "Crm_HouseInfo" ("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
select v.* from (values
    (7000, 0, '永安园', '永安园', '|0|', '1', 70, 7000),
    (7001, 7000, '东区', '永安园-东区', '|0|7000|', '2', 1, 7000),
    (7011, 7001, '1号', '永安园-东区-1号', '|0|7000|7001|', '5', 1, 7000),
    (7012, 7001, '2号', '永安园-东区-2号', '|0|7000|7001|', '5', 2, 7000)
) v("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
where not exists (select 1 from "Crm_HouseInfo" h where h."ID" = v."ID");
select setval(pg_get_serial_sequence('"Crm_HouseInfo"', 'ID'), (select max("ID") from "Crm_HouseInfo"));
insert into "CRM_RoomInfo" ("HouseID", "RoomStatus", "GraveNum", "TombPrice", "RoomPatternID", "IsArt")
select v.* from (values (7011, '2000000000', '2', 40000, 5500, 0), (7012, '1000000000', '2', 42000, 5500, 0)) v("HouseID", "RoomStatus", "GraveNum", "TombPrice", "RoomPatternID", "IsArt")
where not exists (select 1 from "CRM_RoomInfo" r where r."HouseID" = v."HouseID");
insert into "Lmgl_Tenement_CustomerInfo" ("ID", "CustomerID", "CustomerName", "CustomerType", "IsCanceled", "MobilePhone")
select 7000, 'KH7000', '孙换墓', '11000', 0, '13970000000' where not exists (select 1 from "Lmgl_Tenement_CustomerInfo" c where c."ID" = 7000);
select setval(pg_get_serial_sequence('"Lmgl_Tenement_CustomerInfo"', 'ID'), (select max("ID") from "Lmgl_Tenement_CustomerInfo"));
