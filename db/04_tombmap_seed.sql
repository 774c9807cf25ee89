-- 墓位地图、墓位查询与综合查询：菜单、编辑地图的控件权限(UI_Control 501)、墓式与其余墓位状态、示例陵园(4700..4799)

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('204015', '墓位地图', '201000', 'MausoleumManagement/Tomb/HouseMap.aspx', 2, 1, 40),
    ('201509', '墓位查询', '201000', 'MausoleumManagement/Tomb/TombSearch.aspx', 2, 1, 9),
    ('203015', '综合查询', '201000', 'MausoleumManagement/ComprehensiveQuery/QueryList.aspx', 2, 1, 41)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['204015', '201509', '203015']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

insert into "UI_Page" ("PageID", "PageName", "MenuID", "URL")
select 204015, '墓位地图', '204015', 'MausoleumManagement/Tomb/HouseMap.aspx' where not exists (select 1 from "UI_Page" where "PageID" = 204015);
insert into "UI_Control" ("ControlID", "PageID", "ControlName", "FatherControlID", "OrderID")
select 501, 204015, '编辑地图', 0, 1 where not exists (select 1 from "UI_Control" where "ControlID" = 501);
insert into "UI_ControlRoleRights" ("RoleID", "ControlID", "IsRight")
select 1, 501, 1 where not exists (select 1 from "UI_ControlRoleRights" where "RoleID" = 1 and "ControlID" = 501);

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamInModel", "ParamType") values
    (20400505, '墓式', '墓园管理', 1), (20150515, '客户来源', '墓园管理', 1)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark")
select v.* from (values
    (20400505, 4700, '0', '规格墓', 1, null), (20400505, 4701, '1', '艺术墓', 2, null), (20400505, 4702, '2', '生态墓', 3, null),
    (20150515, 4710, '3', '网络', 3, null), (20150515, 4711, '4', '介绍', 4, null)
) as v("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark")
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v."ParamTypeID" and p."ParamValue" = v."ParamValue");

-- 销控中的墓位为客户保留(销控预定)与已成交(销控已售)：地图上由销控改出，仍不可在系统中销售
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark")
select v.* from (values (20050510, 4720, '#CC66CC', '销控预定', 7, '1001100000'), (20050510, 4721, '#663399', '销控已售', 8, '1001110000'))
    as v("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark")
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v."ParamTypeID" and p."Remark" = v."Remark");

-- 陵园长青园 4700 -> 柏苑 4701 -> 一区 4702 -> 1排 4703(4711..4714)、2排 4704(4721..4722)
insert into "Crm_HouseInfo" ("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
select v.* from (values
    (4700, 0, '长青园', '长青园', '|0|', '1', 1, 4700),
    (4701, 4700, '柏苑', '长青园-柏苑', '|0|4700|', '2', 1, 4700),
    (4702, 4701, '一区', '长青园-柏苑-一区', '|0|4700|4701|', '3', 1, 4700),
    (4703, 4702, '1排', '长青园-柏苑-一区-1排', '|0|4700|4701|4702|', '4', 1, 4700),
    (4704, 4702, '2排', '长青园-柏苑-一区-2排', '|0|4700|4701|4702|', '4', 2, 4700),
    (4711, 4703, '1号', '长青园-柏苑-一区-1排-1号', '|0|4700|4701|4702|4703|', '5', 1, 4700),
    (4712, 4703, '2号', '长青园-柏苑-一区-1排-2号', '|0|4700|4701|4702|4703|', '5', 2, 4700),
    (4713, 4703, '3号', '长青园-柏苑-一区-1排-3号', '|0|4700|4701|4702|4703|', '5', 3, 4700),
    (4714, 4703, '4号', '长青园-柏苑-一区-1排-4号', '|0|4700|4701|4702|4703|', '5', 4, 4700),
    (4721, 4704, '1号', '长青园-柏苑-一区-2排-1号', '|0|4700|4701|4702|4704|', '5', 1, 4700),
    (4722, 4704, '2号', '长青园-柏苑-一区-2排-2号', '|0|4700|4701|4702|4704|', '5', 2, 4700)
) v("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
where not exists (select 1 from "Crm_HouseInfo" h where h."ID" = v."ID");
select setval(pg_get_serial_sequence('"Crm_HouseInfo"', 'ID'), (select max("ID") from "Crm_HouseInfo"));

insert into "CRM_RoomPattern" ("ID", "PatternID", "RoomPatternName", "BelongHouseName", "GraveNum", "Remark", "SaleArea", "PriceRange", "HouseColor")
select 4700, 'MX4700', '卧碑', '长青园-柏苑-一区', '2', '花岗岩', '120', '26000~32000', '灰' where not exists (select 1 from "CRM_RoomPattern" where "ID" = 4700);

insert into "CRM_RoomInfo" ("HouseID", "RoomStatus", "GraveNum", "TombPrice", "RoomPatternID", "IsArt", "BelongFloor")
select v.* from (values
    (4711, '1000000000', '2', 26000, 4700, 0, '1'), (4712, '1000000000', '2', 28000, 4700, 0, '1'),
    (4713, '1000000000', '2', 32000, 4700, 0, '1'), (4714, '2000000000', '2', 30000, 4700, 0, '1'),
    (4721, '1010000000', '1', 45000, 4700, 1, '1'), (4722, '0000000000', '1', 52000, 4700, 1, '1')
) v("HouseID", "RoomStatus", "GraveNum", "TombPrice", "RoomPatternID", "IsArt", "BelongFloor")
where not exists (select 1 from "CRM_RoomInfo" r where r."HouseID" = v."HouseID");

insert into "House_MapInfo" ("HouseID", "FlashFile", "ShowResKind", "MapAttribute", "MapType", "TypeAttribute")
select 4700, 'changqing.swf', '2,3,4,5', '', null, '' where not exists (select 1 from "House_MapInfo" where "HouseID" = 4700);

insert into "CRM_OperatorHouse" ("OperatorCode", "HouseID", "AncestorID")
select '1', 4700, '|0|' where not exists (select 1 from "CRM_OperatorHouse" where "OperatorCode" = '1' and "HouseID" = 4700);

-- 客户与洽谈(在地图上选购用)
insert into "Lmgl_Tenement_CustomerInfo" ("ID", "CustomerID", "CustomerName", "CustomerType", "IsCanceled")
select 4700, 'KH4700', '周看墓', '11000', 0 where not exists (select 1 from "Lmgl_Tenement_CustomerInfo" where "ID" = 4700);
select setval(pg_get_serial_sequence('"Lmgl_Tenement_CustomerInfo"', 'ID'), (select max("ID") from "Lmgl_Tenement_CustomerInfo"));
insert into "Lmgl_Charge_Negotiation" ("ID", "CustomerID", "BusinessID", "NegotiationContent", "Status", "IsCanceled", "CustomerSource", "BusinessUserID")
select 4700, 4700, 'YX4700', '看墓', 1, 0, '1', 1 where not exists (select 1 from "Lmgl_Charge_Negotiation" where "ID" = 4700);
select setval(pg_get_serial_sequence('"Lmgl_Charge_Negotiation"', 'ID'), (select max("ID") from "Lmgl_Charge_Negotiation"));

-- 第二个陵园松鹤园 4750 -> 鹤苑 4751 -> 墓位 4752(可售)、4753(已售，已缴清的合同 4750)
insert into "Crm_HouseInfo" ("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
select v.* from (values
    (4750, 0, '松鹤园', '松鹤园', '|0|', '1', 2, 4750),
    (4751, 4750, '鹤苑', '松鹤园-鹤苑', '|0|4750|', '2', 1, 4750),
    (4752, 4751, '1号', '松鹤园-鹤苑-1号', '|0|4750|4751|', '5', 1, 4750),
    (4753, 4751, '2号', '松鹤园-鹤苑-2号', '|0|4750|4751|', '5', 2, 4750)
) v("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
where not exists (select 1 from "Crm_HouseInfo" h where h."ID" = v."ID");
select setval(pg_get_serial_sequence('"Crm_HouseInfo"', 'ID'), (select max("ID") from "Crm_HouseInfo"));
insert into "CRM_RoomInfo" ("HouseID", "RoomStatus", "GraveNum", "TombPrice", "RoomPatternID", "IsArt", "BelongFloor")
select v.* from (values (4752, '1000000000', '1', 46000, 4700, 0, '1'), (4753, '2000000000', '1', 48000, 4700, 0, '1'))
    v("HouseID", "RoomStatus", "GraveNum", "TombPrice", "RoomPatternID", "IsArt", "BelongFloor")
where not exists (select 1 from "CRM_RoomInfo" r where r."HouseID" = v."HouseID");
insert into "CRM_OperatorHouse" ("OperatorCode", "HouseID", "AncestorID")
select '1', 4750, '|0|' where not exists (select 1 from "CRM_OperatorHouse" where "OperatorCode" = '1' and "HouseID" = 4750);
insert into "Lmgl_Charge_Negotiation" ("ID", "CustomerID", "BusinessID", "NegotiationContent", "Status", "IsCanceled", "CustomerSource", "BusinessUserID")
select 4750, 4700, 'YX4750', '购墓', 5, 0, '2', 1 where not exists (select 1 from "Lmgl_Charge_Negotiation" where "ID" = 4750);
select setval(pg_get_serial_sequence('"Lmgl_Charge_Negotiation"', 'ID'), (select max("ID") from "Lmgl_Charge_Negotiation"));
insert into "Lmgl_Charge_TombBuy" ("ID", "ContractID", "NegotiationID", "CustomerID", "HouseID", "RoomPatternID", "ContractDate", "TombPrice", "DiscountRate",
    "ActualChargeSum", "PaidChargeSum", "IsObligate", "IsSubmitCheck", "PaidStatus", "IsPaid", "IsCanceled", "SaleMode", "OpUserID")
select 4750, 'HT4750', 4750, 4700, 4753, 4700, current_date - 30, 48000, 100, 48000, 48000, 0, 2, 3, 2, 0, 0, 1
where not exists (select 1 from "Lmgl_Charge_TombBuy" where "ID" = 4750);
select setval(pg_get_serial_sequence('"Lmgl_Charge_TombBuy"', 'ID'), (select max("ID") from "Lmgl_Charge_TombBuy"));
