-- 仓库、物料、出入库单、采购申请单与票据的种子数据；一个陵园的墓区结构；一个会所与一份入会申请

insert into "System_Department" ("DepartmentID", "DepartmentName", "FatherDepartmentID", "AncestorID", "AncestorName", "Status", "OrderID")
select 8401, '物业仓储部', 1, '|0|1|', '总公司-物业仓储部', 1, 84
where not exists (select 1 from "System_Department" where "DepartmentID" = 8401);

insert into "Wygl_StoreHouse_StoreHouse" ("StoreHouseName", "DepartmentID") values
    ('总仓库', 1),
    ('物业仓库', 8401);

with c1 as (insert into "Wygl_StoreHouse_MaterialClass" ("ParentID", "ClassName", "AncestorID") values (0, '五金', '|0|') returning "ID"),
     c2 as (insert into "Wygl_StoreHouse_MaterialClass" ("ParentID", "ClassName", "AncestorID") select "ID", '紧固件', '|' || "ID" || '|' from c1 returning "ID"),
     c3 as (insert into "Wygl_StoreHouse_MaterialClass" ("ParentID", "ClassName", "AncestorID") values (0, '清洁用品', '|0|') returning "ID")
insert into "Wygl_StoreHouse_Material" ("MaterialCode", "MaterialName", "Spec", "ClassID")
select 'WJ001', '螺丝', 'M6', "ID" from c2
union all select 'WJ002', '扳手', '8寸', "ID" from c1
union all select 'QJ001', '拖把', '', "ID" from c3;

insert into "Wygl_StoreHouse_Stock" ("StoreHouseID", "MaterialID", "LeftAmount")
select s."ID", m."ID", v.amount
from (values ('总仓库', 'WJ001', 100), ('总仓库', 'WJ002', 5), ('物业仓库', 'WJ001', 20), ('物业仓库', 'QJ001', 8)) v(store, code, amount)
join "Wygl_StoreHouse_StoreHouse" s on s."StoreHouseName" = v.store
join "Wygl_StoreHouse_Material" m on m."MaterialCode" = v.code;

insert into "Wygl_StoreHouse_Bill" ("BillNo", "BusinessFlag", "StoreHouseID", "InOutOpDate")
select v.no, v.flag, s."ID", v.d::timestamp
from (values ('CK202601001', '9005', '2026-01-05 10:00'), ('CK202602001', '9005', '2026-02-03 09:30'), ('RK202601001', '9001', '2026-01-02 14:00')) v(no, flag, d)
join "Wygl_StoreHouse_StoreHouse" s on s."StoreHouseName" = '总仓库';

insert into "Wygl_StoreHouse_ApplyBuyBill" ("BillNo", "BuyType", "BuyClass", "DepartmentID", "ApplyDate", "IsCheck", "ApproveResult", "CanApplyIn") values
    ('SQ202601001', 1, '1', 1, '2026-01-08', 1, 1, 1),
    ('SQ202601002', 2, '2', 8401, '2026-01-20', 1, 1, 1),
    ('SQ202601003', 1, '1', 1, '2026-01-25', 0, 0, 0);

with b1 as (insert into "Wygl_Charge_BillBuy" ("BillCode", "BillType", "BuyDate") values ('GM2026001', '1', '2026-01-10') returning "ID"),
     b2 as (insert into "Wygl_Charge_BillBuy" ("BillCode", "BillType", "BuyDate") values ('GM2026002', '2', '2026-02-15') returning "ID")
insert into "Wygl_Charge_BillBuyDetail" ("BillID", "BillDetailName", "CNPrefix", "FromNum", "ToNum")
select "ID", '收据第1本', 'NO.', 1, 50 from b1
union all select "ID", '收据第2本', 'NO.', 51, 100 from b1
union all select "ID", '发票第1本', 'FP', 1001, 1100 from b2;

-- 90100655 采购类别，30350005 票据类型
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values
    (90100655, '采购类别', 0),
    (30350005, '票据类型', 0)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID") values
    (90100655, 1, '1', '办公用品', 1),
    (90100655, 2, '2', '工程材料', 2),
    (30350005, 1, '1', '收据', 1),
    (30350005, 2, '2', '发票', 2);

-- 福寿园(陵园)-松苑-一区-一排-墓位 A01、A02
with p as (insert into "Crm_HouseInfo" ("ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "ResID", "OrderID", "Level", "PinYin", "PY")
           values (0, '福寿园', '福寿园', '|0|', '1', '01', 1, 1, 'fushouyuan', 'FSY') returning "ID"),
     y as (insert into "Crm_HouseInfo" ("ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "ResID", "OrderID", "PrecinctID", "Level")
           select "ID", '松苑', '福寿园-松苑', '|0|' || "ID" || '|', '2', '01', 1, "ID", 2 from p returning "ID", "AncestorID", "PrecinctID"),
     q as (insert into "Crm_HouseInfo" ("ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "ResID", "OrderID", "PrecinctID", "Level")
           select "ID", '一区', '福寿园-松苑-一区', "AncestorID" || "ID" || '|', '3', '01', 1, "PrecinctID", 3 from y returning "ID", "AncestorID", "PrecinctID"),
     r as (insert into "Crm_HouseInfo" ("ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "ResID", "OrderID", "PrecinctID", "Level")
           select "ID", '一排', '福寿园-松苑-一区-一排', "AncestorID" || "ID" || '|', '4', '01', 1, "PrecinctID", 4 from q returning "ID", "AncestorID", "PrecinctID"),
     t as (insert into "Crm_HouseInfo" ("ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "ResID", "OrderID", "PrecinctID", "Level")
           select r."ID", v.n, '福寿园-松苑-一区-一排-' || v.n, r."AncestorID" || r."ID" || '|', '5', v.n, v.o, r."PrecinctID", 5
           from r, (values ('A01', 1), ('A02', 2)) v(n, o) returning "ID")
insert into "CRM_RoomInfo" ("HouseID") select "ID" from t;

update "Crm_HouseInfo" set "PrecinctID" = "ID" where "ResKind" = '1' and "ResName" = '福寿园';

-- 福寿会所；王五申请入会待审核
insert into "CRM_SalonInfo" ("SalonName", "AreaCode", "ParentID", "AncestorID") values ('福寿会所', '01', 0, '|0|');

with c as (insert into "Wygl_Tenement_CustomerInfo" ("CustomerID", "CustomerName", "CustomerKind", "CustomerStatus")
           values ('c8401-wangwu', '王五', 1, 1) returning "ID"),
     i as (insert into "Wygl_Tenement_IndividualInfo" ("CustomerID", "IDType", "IDNumber", "MobilePhone") select "ID", 1, '110101198001010011', '13800000001' from c)
insert into "CRM_CustomerSalon" ("CustomerID", "SalonID", "ApplyDate", "JoinStatus", "WhoInput")
select 'c8401-wangwu', s."ID", '2026-03-01', 0, 1 from "CRM_SalonInfo" s where s."SalonName" = '福寿会所';

insert into "CRM_CardNumberStatus" ("CardNumber", "Status") values ('FS0001', 1), ('FS0002', 1);
