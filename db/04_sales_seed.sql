-- 墓园销售的种子：菜单、参数、一个墓园(区、排、墓位与价格)、一个客户
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select * from (values
    ('201000', '墓园销售', '', '', 1, 0, 5),
    ('201505', '意向洽谈', '201000', 'MausoleumManagement/Sales/NegotiationList.aspx', 2, 1, 5),
    ('201510', '墓位选购', '201000', 'MausoleumManagement/Sales/ChooseList.aspx', 2, 1, 10),
    ('201512', '墓位预留', '201000', 'MausoleumManagement/Sales/PreChooseList.aspx', 2, 1, 12),
    ('201515', '墓位预定', '201000', 'MausoleumManagement/Sales/PreBuyList.aspx', 2, 1, 15),
    ('201511', '销控', '201000', 'MausoleumManagement/Sales/SaleControlList.aspx', 2, 1, 11)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['201000', '201505', '201510', '201511', '201512', '201515']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamInModel", "ParamType") values
    (20051005, '墓位穴数', '墓园管理', 1),
    (20150520, '销售状态', '墓园管理', 1),
    (20150525, '合同收款状态', '墓园管理', 1),
    (20150515, '客户来源', '墓园管理', 1),
    (20150530, '流失原因', '墓园管理', 1),
    (20100505, '证件类型', '墓园管理', 1)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark")
select v.* from (values
    (20051005, 1, '1', '单穴', 1, null), (20051005, 2, '2', '双穴', 2, null),
    (20150520, 1, '1', '洽谈', 1, null), (20150520, 2, '2', '已选购', 2, null), (20150520, 3, '3', '已预留', 3, null),
    (20150520, 4, '4', '已预定', 4, null), (20150520, 5, '5', '已购买', 5, null),
    (20150525, 1, '1', '待审核', 1, null), (20150525, 2, '2', '待收款', 2, null), (20150525, 3, '3', '已收款', 3, null),
    (20150515, 3011, '1', '来电', 1, null), (20150515, 3012, '2', '来访', 2, null),
    (20150530, 3021, '1', '价格', 1, null), (20150530, 3022, '2', '位置', 2, null), (20150530, 3023, '3', '选择他处', 3, null),
    (20100505, 3031, '1', '身份证', 1, null)
) as v("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark")
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v."ParamTypeID" and p."ParamValue" = v."ParamValue");

-- 墓位状态的其余状态码：未开放(不可售)、销控(可售而禁售)
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark")
select v.* from (values (20050510, 3041, '#999999', '未开放', 5, '0000000000'), (20050510, 3042, '#996633', '销控', 6, '1001000000'))
    as v("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark")
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v."ParamTypeID" and p."Remark" = v."Remark");

insert into "System_Area" ("AreaCode", "AreaName", "ParentAreaCode") values ('0086', '中国', '0000') on conflict do nothing;

-- 墓园(ResKind 1) -> 墓区(2) -> 排(4) -> 墓位(5)
insert into "Crm_HouseInfo" ("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID") values
    (3000, 0, '福寿园', '福寿园', '|0|', '1', 1, 3000),
    (3001, 3000, '松区', '福寿园-松区', '|0|3000|', '2', 1, 3000),
    (3002, 3001, '1排', '福寿园-松区-1排', '|0|3000|3001|', '4', 1, 3000),
    (3003, 3001, '2排', '福寿园-松区-2排', '|0|3000|3001|', '4', 2, 3000),
    (3011, 3002, '1号', '福寿园-松区-1排-1号', '|0|3000|3001|3002|', '5', 1, 3000),
    (3012, 3002, '2号', '福寿园-松区-1排-2号', '|0|3000|3001|3002|', '5', 2, 3000),
    (3013, 3002, '3号', '福寿园-松区-1排-3号', '|0|3000|3001|3002|', '5', 3, 3000),
    (3021, 3003, '1号', '福寿园-松区-2排-1号', '|0|3000|3001|3003|', '5', 1, 3000),
    (3022, 3003, '2号', '福寿园-松区-2排-2号', '|0|3000|3001|3003|', '5', 2, 3000);
select setval(pg_get_serial_sequence('"Crm_HouseInfo"', 'ID'), (select max("ID") from "Crm_HouseInfo"));

insert into "CRM_RoomPattern" ("ID", "PatternID", "RoomPatternName", "BelongHouseName", "GraveNum", "Remark") values
    (3001, 'MX3001', '卧碑', '福寿园-松区', '2', '花岗岩'),
    (3002, 'MX3002', '立碑', '福寿园-松区', '1', '汉白玉');

insert into "CRM_RoomInfo" ("HouseID", "RoomStatus", "GraveNum", "TombPrice", "RoomPatternID") values
    (3011, '1000000000', '2', 28000, 3001), (3012, '1000000000', '2', 28000, 3001), (3013, '1000000000', '1', 36000, 3002),
    (3021, '1000000000', '2', 30000, 3001), (3022, '2000000000', '2', 30000, 3001);

insert into "Lmgl_Tenement_CustomerInfo" ("ID", "CustomerID", "CustomerName", "CustomerType", "IsCanceled", "IDType", "IDNumber", "Gender", "MobilePhone", "Address")
values (3000, 'KH3000', '李购墓', '11000', 0, '1', '310101195001010011', '1', '13900000000', '上海市');
select setval(pg_get_serial_sequence('"Lmgl_Tenement_CustomerInfo"', 'ID'), (select max("ID") from "Lmgl_Tenement_CustomerInfo"));
