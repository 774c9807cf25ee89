-- 施工与落葬：菜单(客户服务的墓位施工单 201810；工程管理 202500 下碑文施工 202510、墓型施工 202515、落葬 202520)，
-- 示例陵园安息园 5500 -> 安区 5501 -> 墓位 5511..5516，买受人钱建墓 5500(使用人钱先人 5501)，合同 5500..5505，
-- 流程写入的施工单、墓型施工单与落葬单
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select * from (values
    ('201810', '墓位施工单', '201000', 'MausoleumManagement/CustomerService/TombManageList.aspx', 2, 1, 81),
    ('202500', '工程管理', '201000', '', 2, 0, 85),
    ('202510', '碑文施工', '202500', 'MausoleumManagement/EngineeringManagement/TombManageList.aspx', 3, 1, 1),
    ('202515', '墓型施工', '202500', 'MausoleumManagement/EngineeringManagement/TombPatternConstructionList.aspx', 3, 1, 2),
    ('202520', '落葬', '202500', 'MausoleumManagement/EngineeringManagement/BuryManageList.aspx', 3, 1, 3)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['201810', '202500', '202510', '202515', '202520']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

insert into "Crm_HouseInfo" ("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
select v.* from (values
    (5500, 0, '安息园', '安息园', '|0|', '1', 5, 5500),
    (5501, 5500, '安区', '安息园-安区', '|0|5500|', '2', 1, 5500),
    (5511, 5501, '1号', '安息园-安区-1号', '|0|5500|5501|', '5', 1, 5500),
    (5512, 5501, '2号', '安息园-安区-2号', '|0|5500|5501|', '5', 2, 5500),
    (5513, 5501, '3号', '安息园-安区-3号', '|0|5500|5501|', '5', 3, 5500),
    (5514, 5501, '4号', '安息园-安区-4号', '|0|5500|5501|', '5', 4, 5500),
    (5515, 5501, '5号', '安息园-安区-5号', '|0|5500|5501|', '5', 5, 5500),
    (5516, 5501, '6号', '安息园-安区-6号', '|0|5500|5501|', '5', 6, 5500)
) v("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
where not exists (select 1 from "Crm_HouseInfo" h where h."ID" = v."ID");
select setval(pg_get_serial_sequence('"Crm_HouseInfo"', 'ID'), (select max("ID") from "Crm_HouseInfo"));

insert into "CRM_RoomPattern" ("ID", "PatternID", "RoomPatternName", "BelongHouseName", "GraveNum", "Remark")
select 5500, 'MX5500', '安宁', '安区', '2', '青石' where not exists (select 1 from "CRM_RoomPattern" where "ID" = 5500);

insert into "CRM_RoomInfo" ("HouseID", "RoomStatus", "GraveNum", "TombPrice", "RoomPatternID", "IsArt")
select v.* from (values
    (5511, '2000000000', '2', 40000, 5500, 1), (5512, '2000000000', '2', 40000, 5500, 0), (5513, '2000000000', '2', 40000, 5500, 0),
    (5514, '2000000000', '2', 40000, 5500, 0), (5515, '1000000000', '2', 40000, 5500, 0), (5516, '1100000000', '2', 40000, 5500, 0)
) v("HouseID", "RoomStatus", "GraveNum", "TombPrice", "RoomPatternID", "IsArt")
where not exists (select 1 from "CRM_RoomInfo" r where r."HouseID" = v."HouseID");

insert into "Lmgl_Tenement_CustomerInfo" ("ID", "CustomerID", "CustomerName", "CustomerType", "IsCanceled", "MobilePhone")
select v.* from (values (5500, 'KH5500', '钱建墓', '11000', 0, '13955000000'), (5501, 'KH5501', '钱先人', '00100', 0, null))
    v("ID", "CustomerID", "CustomerName", "CustomerType", "IsCanceled", "MobilePhone")
where not exists (select 1 from "Lmgl_Tenement_CustomerInfo" c where c."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_Tenement_CustomerInfo"', 'ID'), (select max("ID") from "Lmgl_Tenement_CustomerInfo"));

insert into "Lmgl_Charge_Negotiation" ("ID", "CustomerID", "BusinessID", "NegotiationContent", "Status", "IsCanceled", "CustomerSource", "BusinessUserID", "BusinessDate")
select v."ID", 5500, 'YX' || v."ID", '购墓', v."Status", 0, '1', 1, current_date - 60
from (values (5500, 5), (5501, 5), (5502, 5), (5503, 5), (5504, 5), (5505, 4)) v("ID", "Status")
where not exists (select 1 from "Lmgl_Charge_Negotiation" n where n."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_Charge_Negotiation"', 'ID'), (select max("ID") from "Lmgl_Charge_Negotiation"));

insert into "Lmgl_Charge_NegotiationCustomerUser" ("NegotiationID", "CustomerUserID")
select 5500, 5501 where not exists (select 1 from "Lmgl_Charge_NegotiationCustomerUser" where "NegotiationID" = 5500);

-- 5500、5501 已审核已收款(可施工)；5502 待收款；5503 待审核；5504 已作废；5505 预定
insert into "Lmgl_Charge_TombBuy" ("ID", "ContractID", "NegotiationID", "CustomerID", "HouseID", "RoomPatternID", "ContractDate", "TombPrice", "DiscountRate",
    "ActualChargeSum", "PaidChargeSum", "IsObligate", "IsSubmitCheck", "PaidStatus", "IsPaid", "IsCanceled", "SaleMode", "OpUserID")
select v."ID", 'HT' || v."ID", v."ID", 5500, v."HouseID", 5500, current_date - 50, 40000, 100, 40000, v."Paid", v."IsObligate", v."IsSubmitCheck", v."PaidStatus",
    case when v."Paid" = 40000 then 2 else 0 end, v."IsCanceled", 0, 1
from (values (5500, 5511, 40000, 0, 2, 3, 0), (5501, 5512, 40000, 0, 2, 3, 0), (5502, 5513, 0, 0, 2, 2, 0),
    (5503, 5514, 0, 0, 1, 1, 0), (5504, 5515, 0, 0, 0, 1, 1), (5505, 5516, 0, 1, 0, 1, 0))
    v("ID", "HouseID", "Paid", "IsObligate", "IsSubmitCheck", "PaidStatus", "IsCanceled")
where not exists (select 1 from "Lmgl_Charge_TombBuy" t where t."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_Charge_TombBuy"', 'ID'), (select max("ID") from "Lmgl_Charge_TombBuy"));

-- 施工单：5500 加急施工中；5501 已完工并全部验收通过；5502 已退回作废
insert into "Lmgl_BPM_TombConstruction" ("ID", "TaskID", "OrderID", "TombBuyID", "DraftPerson", "CreateDate", "Department", "Proposer", "CustomerUserName",
    "ContactPhone", "TombAddress", "ContractID", "ContractDate", "ConstructionContent", "TotalMoney", "TombDesign", "TombPattern", "FrontFile", "FrontGild", "FtontFont",
    "TombLid", "Remark", "ProjectCompleteDate", "ConstructionState", "ProjectCheckState", "SalesCheckState", "CustomerCheckState", "ProcessState", "IsCanceled", "IsHurry", "OpUserID", "OpDate")
select v.* from (values
    (5500, 5500, to_char(current_date, 'YYYYMM') || '501', 5500, '系统管理员', current_date - 10, '工程部', '钱建墓', '钱先人', '13955000000', '安息园-安区-1号', 'HT5500',
     current_date - 50, '立碑刻字', 1200.00, '艺术墓', '安宁-青石', '先考钱先人之墓', '金箔', '隶书', '青石墓盖', '清明前完工', null::timestamp, 1, 0, 0, 0, 3, 0, 1, 1, current_date - 10),
    (5501, 5501, to_char(current_date, 'YYYYMM') || '502', 5501, '系统管理员', current_date - 30, '工程部', '钱建墓', '钱先人', '13955000000', '安息园-安区-2号', 'HT5501',
     current_date - 50, '刻字', 400.00, '规格墓', '安宁-青石', '慈母之墓', '银箔', '楷书', null, null, current_date - 5, 2, 2, 2, 2, 4, 0, 0, 1, current_date - 30),
    (5502, 5502, to_char(current_date, 'YYYYMM') || '503', 5501, '系统管理员', current_date - 40, '营销部', '钱建墓', '钱先人', '13955000000', '安息园-安区-2号', 'HT5501',
     current_date - 50, '刻字', 400.00, '规格墓', '安宁-青石', null, null, null, null, '重复申请', null, 0, 0, 0, 0, 2, 1, 0, 1, current_date - 40)
) v("ID", "TaskID", "OrderID", "TombBuyID", "DraftPerson", "CreateDate", "Department", "Proposer", "CustomerUserName", "ContactPhone", "TombAddress", "ContractID",
    "ContractDate", "ConstructionContent", "TotalMoney", "TombDesign", "TombPattern", "FrontFile", "FrontGild", "FtontFont", "TombLid", "Remark", "ProjectCompleteDate",
    "ConstructionState", "ProjectCheckState", "SalesCheckState", "CustomerCheckState", "ProcessState", "IsCanceled", "IsHurry", "OpUserID", "OpDate")
where not exists (select 1 from "Lmgl_BPM_TombConstruction" c where c."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_BPM_TombConstruction"', 'ID'), (select max("ID") from "Lmgl_BPM_TombConstruction"));

insert into "Lmgl_BPM_TombConstructionDetail" ("ID", "TaskID", "ChargeItem", "Number", "Price", "Amount", "Remark")
select v.* from (values (5500, 5500, '碑文刻字', 40, 20, 800, '金箔'), (5501, 5500, '墓盖', 1, 400, 400, null), (5502, 5501, '碑文刻字', 20, 20, 400, null))
    v("ID", "TaskID", "ChargeItem", "Number", "Price", "Amount", "Remark")
where not exists (select 1 from "Lmgl_BPM_TombConstructionDetail" d where d."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_BPM_TombConstructionDetail"', 'ID'), (select max("ID") from "Lmgl_BPM_TombConstructionDetail"));

insert into "Lmgl_BPM_TombPatternConstruction" ("ID", "TaskID", "OrderID", "TombBuyID", "DraftPerson", "CreateDate", "Department", "Proposer", "CustomerUserName",
    "ContactPhone", "TombAddress", "ContractID", "ContractDate", "TombDesign", "TombPattern", "Remark", "ProjectCompleteDate", "ProcessState", "IsCanceled", "IsHurry", "OpUserID", "OpDate")
select v.* from (values
    (5500, 5510, to_char(current_date, 'YYYYMM') || '511', 5500, '系统管理员', current_date - 8, '工程部', '钱建墓', '钱先人', '13955000000', '安息园-安区-1号', 'HT5500',
     current_date - 50, '艺术墓', '安宁-青石', '按设计图施工', null::timestamp, 0, 0, 0, 1, current_date - 8)
) v("ID", "TaskID", "OrderID", "TombBuyID", "DraftPerson", "CreateDate", "Department", "Proposer", "CustomerUserName", "ContactPhone", "TombAddress", "ContractID",
    "ContractDate", "TombDesign", "TombPattern", "Remark", "ProjectCompleteDate", "ProcessState", "IsCanceled", "IsHurry", "OpUserID", "OpDate")
where not exists (select 1 from "Lmgl_BPM_TombPatternConstruction" c where c."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_BPM_TombPatternConstruction"', 'ID'), (select max("ID") from "Lmgl_BPM_TombPatternConstruction"));

insert into "Lmgl_BPM_Bury" ("ID", "TaskID", "OrderID", "TombBuyID", "DraftPerson", "CreateDate", "Department", "Proposer", "ContactPhone", "TombAddress",
    "ContractID", "ContractDate", "BuryDate", "BuryContent", "ProjectCompleteDate", "ProcessState", "IsCanceled", "IsHurry", "OpUserID", "OpDate")
select v.* from (values
    (5500, 5520, to_char(current_date, 'YYYYMM') || '521', 5501, '系统管理员', current_date - 3, '客服部', '钱建墓', '13955000000', '安息园-安区-2号', 'HT5501',
     current_date - 50, current_date + 7, '骨灰安放，家属十人', null::timestamp, 3, 0, 1, 1, current_date - 3)
) v("ID", "TaskID", "OrderID", "TombBuyID", "DraftPerson", "CreateDate", "Department", "Proposer", "ContactPhone", "TombAddress", "ContractID", "ContractDate",
    "BuryDate", "BuryContent", "ProjectCompleteDate", "ProcessState", "IsCanceled", "IsHurry", "OpUserID", "OpDate")
where not exists (select 1 from "Lmgl_BPM_Bury" b where b."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_BPM_Bury"', 'ID'), (select max("ID") from "Lmgl_BPM_Bury"));

insert into "Lmgl_BPM_BuryUsers" ("ID", "TaskID", "UserName")
select v.* from (values (5500, 5520, '钱先人'), (5501, 5520, '钱老太')) v("ID", "TaskID", "UserName")
where not exists (select 1 from "Lmgl_BPM_BuryUsers" u where u."ID" = v."ID");
select setval(pg_get_serial_sequence('"Lmgl_BPM_BuryUsers"', 'ID'), (select max("ID") from "Lmgl_BPM_BuryUsers"));
