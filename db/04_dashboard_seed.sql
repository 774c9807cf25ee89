-- 墓型销售统计表读的艺术区块所在的苑与区块作废标记(区块表建于 02_tombbuy.sql)
alter table "CRM_BlockInfo" add column if not exists "HouseID" bigint;
alter table "CRM_BlockInfo" add column if not exists "IsCanceled" int default 0;

-- 墓型销售统计用的销售：统计园 4500 -> 甲苑 4501 -> 1号 4502、2号 4503(墓型 卧碑 4500)与艺术区块 4500 的 B01 4504；
-- 十二天前签约并审核：HT4500 30000 已付清，HT4501 40000 付定金 5000，艺术墓 HT4502 80000 付定金 20000
insert into "Crm_HouseInfo" ("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
select v.* from (values
    (4500, 0, '统计园', '统计园', '|0|', '1', 10, 4500),
    (4501, 4500, '甲苑', '统计园-甲苑', '|0|4500|', '2', 1, 4500),
    (4502, 4501, '1号', '统计园-甲苑-1号', '|0|4500|4501|', '5', 1, 4500),
    (4503, 4501, '2号', '统计园-甲苑-2号', '|0|4500|4501|', '5', 2, 4500),
    (4504, 4501, 'B01', '统计园-甲苑-B01', '|0|4500|4501|', '5', 3, 4500)
) v("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
where not exists (select 1 from "Crm_HouseInfo" h where h."ID" = v."ID");
select setval(pg_get_serial_sequence('"Crm_HouseInfo"', 'ID'), (select max("ID") from "Crm_HouseInfo"));
insert into "CRM_RoomInfo" ("HouseID", "RoomStatus", "GraveNum", "IsArt", "TombPrice", "RoomPatternID")
select v.* from (values (4502, '2000000000', '2', 0, 30000, 4500), (4503, '2000000000', '2', 0, 40000, 4500), (4504, '2000000000', '2', 1, 80000, 0))
    v("HouseID", "RoomStatus", "GraveNum", "IsArt", "TombPrice", "RoomPatternID")
where not exists (select 1 from "CRM_RoomInfo" r where r."HouseID" = v."HouseID");
insert into "CRM_RoomPattern" ("ID", "PatternID", "RoomPatternName", "BelongHouseName", "GraveNum", "HouseID", "PrecinctID")
select 4500, 'MX4500', '卧碑', '统计园-甲苑', '2', 4501, 4500 where not exists (select 1 from "CRM_RoomPattern" where "ID" = 4500);
select setval(pg_get_serial_sequence('"CRM_RoomPattern"', 'ID'), (select max("ID") from "CRM_RoomPattern"));
insert into "CRM_BlockInfo" ("ID", "BasePrice", "HouseID", "IsCanceled")
select 4500, 80000, 4501, 0 where not exists (select 1 from "CRM_BlockInfo" where "ID" = 4500);
insert into "CRM_BlockSaleInfo" ("ID", "HouseID", "BlockID", "SaleArea", "ResName")
select 4500, 4504, 4500, 3, '艺术区B01' where not exists (select 1 from "CRM_BlockSaleInfo" where "ID" = 4500);
insert into "Lmgl_Tenement_CustomerInfo" ("ID", "CustomerID", "CustomerName", "CustomerType", "IsCanceled")
select 4500, 'KH4500', '孙统计', '11000', 0 where not exists (select 1 from "Lmgl_Tenement_CustomerInfo" where "ID" = 4500);
select setval(pg_get_serial_sequence('"Lmgl_Tenement_CustomerInfo"', 'ID'), (select max("ID") from "Lmgl_Tenement_CustomerInfo"));
insert into "Lmgl_Charge_Negotiation" ("ID", "CustomerID", "BusinessID", "NegotiationContent", "Status", "IsCanceled", "BusinessUserID")
select v.*, 4500, 'YX' || v."ID", '购墓', 5, 0, 1 from (values (4500), (4501), (4502)) v("ID")
where not exists (select 1 from "Lmgl_Charge_Negotiation" n where n."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_Charge_Negotiation"', 'ID'), (select max("ID") from "Lmgl_Charge_Negotiation"));
insert into "Lmgl_Charge_Choose" ("ID", "NegotiationID", "HouseID", "RoomPatternID", "IsObligate", "IsCanceled", "OpUserID")
select v.*, 0, 0, 1 from (values (4500, 4500, 4502, 4500), (4501, 4501, 4503, 4500)) v("ID", "NegotiationID", "HouseID", "RoomPatternID")
where not exists (select 1 from "Lmgl_Charge_Choose" c where c."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_Charge_Choose"', 'ID'), (select max("ID") from "Lmgl_Charge_Choose"));
insert into "Lmgl_Charge_TombBuy" ("ID", "ContractID", "NegotiationID", "CustomerID", "HouseID", "RoomPatternID", "PrecinctID", "IsArt", "ContractDate",
    "TombPrice", "DiscountRate", "ActualChargeSum", "PaidChargeSum", "PaidEarnestSum", "IsObligate", "IsSubmitCheck", "PaidStatus", "IsPaid", "IsCanceled",
    "SaleMode", "OpUserID", "ContractUserID", "DepartmentID")
select v."ID", 'HT' || v."ID", v."ID", 4500, v."HouseID", v."RoomPatternID", 4500, v."IsArt", current_date - 12, v."Sum", 100, v."Sum", v."Paid", v."Earnest",
    0, 2, v."PaidStatus", v."IsPaid", 0, 0, 1, 1, 3500
from (values (4500, 4502, 4500, 0, 30000, 30000, 0, 3, 2), (4501, 4503, 4500, 0, 40000, 0, 5000, 1, 0), (4502, 4504, 0, 1, 80000, 0, 20000, 1, 0))
    v("ID", "HouseID", "RoomPatternID", "IsArt", "Sum", "Paid", "Earnest", "PaidStatus", "IsPaid")
where not exists (select 1 from "Lmgl_Charge_TombBuy" b where b."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_Charge_TombBuy"', 'ID'), (select max("ID") from "Lmgl_Charge_TombBuy"));

-- 报表中心的墓型销售统计表(销售报表组 203005)
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '20300511', '墓型销售统计表', '203005', '/ReportCenter/SaleReport/TombPatternSalesReport.aspx', 4, 1, 11
where not exists (select 1 from "System_Menu" m where m."MenuID" = '20300511');

-- 投诉与咨询看板(报表中心 203000 下)
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('203020', '投诉统计看板', '203000', 'DashBorad/AccuseChart.aspx', 2, 1, 20),
    ('203021', '咨询统计看板', '203000', 'DashBorad/ConsultChart.aspx', 2, 1, 21)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['20300511', '203020', '203021']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

-- 服务类型：墓位服务 4500(墓碑维修 4501、绿化保洁 4502)、销售服务 4503
insert into "BPM_ServicesType" ("ServicesTypeID", "ServiceTypeName", "ParentID", "OrderID")
select v.* from (values (4500, '墓位服务', 0, 1), (4501, '墓碑维修', 4500, 1), (4502, '绿化保洁', 4500, 2), (4503, '销售服务', 0, 2))
    v("ServicesTypeID", "ServiceTypeName", "ParentID", "OrderID")
where not exists (select 1 from "BPM_ServicesType" s where s."ServicesTypeID" = v."ServicesTypeID");

-- 投诉：近三天的 4500(墓碑维修，黄色升级，两天办完，费用合计 350)、4501(墓碑维修，橙色，未完成)、4502(绿化保洁，一天办完)，
-- 四十天前的 4503(销售服务，红色)；咨询：昨天的 4504 墓位咨询、4505 价格咨询，四十五天前的 4506 墓位咨询
insert into "BPM_投诉处理单" ("TaskID", "类别", "服务类型ID", "咨询分类", "升级级别", "登记日期", "完成日期", "维修级别",
    "费用确认_维修费用_公司承担", "费用确认_维修费用_施工单位承担", "费用确认_维修费用_小计", "费用确认_赔偿费用_公司承担_赔偿",
    "费用确认_赔偿费用_公司承担_小计", "费用确认_合计")
select v.* from (values
    (4500, '投诉', 4501, null, 2, current_date - 3 + time '09:00', current_date - 1 + time '16:00', '一般', 100, 50, 150, 200, 200, 350),
    (4501, '投诉', 4501, null, 3, current_date - 2 + time '10:00', null, '', 0, 0, 0, 0, 0, 0),
    (4502, '投诉', 4502, null, 0, current_date - 2 + time '11:00', current_date - 1 + time '09:00', '', 0, 0, 0, 0, 0, 0),
    (4503, '投诉', 4503, null, 4, current_date - 40 + time '09:00', current_date - 36 + time '09:00', '', 0, 0, 0, 0, 0, 0),
    (4504, '咨询', null, '墓位咨询', 0, current_date - 1 + time '09:00', current_date - 1 + time '09:30', '', 0, 0, 0, 0, 0, 0),
    (4505, '咨询', null, '价格咨询', 0, current_date - 1 + time '10:00', current_date - 1 + time '10:30', '', 0, 0, 0, 0, 0, 0),
    (4506, '咨询', null, '墓位咨询', 0, current_date - 45 + time '09:00', current_date - 45 + time '09:30', '', 0, 0, 0, 0, 0, 0)
) v("TaskID", "类别", "服务类型ID", "咨询分类", "升级级别", "登记日期", "完成日期", "维修级别", "a", "b", "c", "d", "e", "f")
where not exists (select 1 from "BPM_投诉处理单" c where c."TaskID" = v."TaskID");
