-- 房产：小区阳光花园(1号楼 1单元 101 已售入住、102 空置、103 已售出租，卫星收视地址)、小区翠湖苑(2号楼 201 空置)；
-- 业主王业主(101、103)、租户赵租户(103)；管理员可管理两个小区；收费项目与标准；水表与公摊表；供应商
insert into "Crm_HouseInfo" ("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID") values
    (1001, 0, '阳光花园', '阳光花园', '|0|', '1', 1),
    (1002, 1001, '1号楼', '阳光花园->1号楼', '|0|1001|', '3', 1),
    (1003, 1002, '1单元', '阳光花园->1号楼->1单元', '|0|1001|1002|', '4', 1),
    (1004, 1003, '101', '阳光花园->1号楼->1单元->101', '|0|1001|1002|1003|', '5', 1),
    (1005, 1003, '102', '阳光花园->1号楼->1单元->102', '|0|1001|1002|1003|', '5', 2),
    (1006, 1003, '103', '阳光花园->1号楼->1单元->103', '|0|1001|1002|1003|', '5', 3),
    (1007, 1001, '卫星收视地址', '阳光花园->卫星收视地址', '|0|1001|', '15', 2),
    (1011, 0, '翠湖苑', '翠湖苑', '|0|', '1', 2),
    (1012, 1011, '2号楼', '翠湖苑->2号楼', '|0|1011|', '3', 1),
    (1013, 1012, '201', '翠湖苑->2号楼->201', '|0|1011|1012|', '5', 1);
select setval(pg_get_serial_sequence('"Crm_HouseInfo"', 'ID'), (select max("ID") from "Crm_HouseInfo"));

insert into "CRM_RoomInfo" ("HouseID", "RoomStatus") values
    (1004, '1001000000'), (1005, '0100000000'), (1006, '1000100000'), (1013, '0100000000');

insert into "CRM_OperatorHouse" ("OperatorCode", "HouseID", "AncestorID") values ('1', 1001, '|0|'), ('1', 1011, '|0|');

insert into "Wygl_Tenement_CustomerInfo" ("ID", "CustomerID", "CustomerName", "CustomerKind", "CustomerType", "DepartmentID") values
    (1001, 'KH0001', '王业主', '1', '1000000000', -1),
    (1002, 'KH0002', '赵租户', '1', '0100000000', -1);
select setval(pg_get_serial_sequence('"Wygl_Tenement_CustomerInfo"', 'ID'), (select max("ID") from "Wygl_Tenement_CustomerInfo"));

insert into "Wygl_Tenement_Sales" ("CustomerID", "HouseID", "TenementStatus") values (1001, 1004, '1'), (1001, 1006, '1');
insert into "Wygl_Tenement_RentMaster" ("HouseID", "RentCustomerID", "IsCeased") values (1006, 1002, 1);

-- 收费项目的表类别与项目类别(表在 02_roles.sql 中，它在 02_houses.sql 之后载入)
alter table "Wygl_Charge_ChargeItem" add column if not exists "MeterTypeID" bigint;
alter table "Wygl_Charge_ChargeItem" add column if not exists "ChargeItemTypeID" varchar(20);

insert into "Wygl_Charge_ChargeItem" ("ID", "ChargeItemName", "OrderID", "MeterTypeID", "ChargeItemTypeID") values
    (1001, '物业管理费', 11, null, '1'),
    (1002, '水费', 12, 1, '2');
select setval(pg_get_serial_sequence('"Wygl_Charge_ChargeItem"', 'ID'), (select max("ID") from "Wygl_Charge_ChargeItem"));

insert into "Wygl_Charge_ChargeStandard" ("ChargeName", "ChargeItemID", "HouseID") values
    ('住宅物业费 1.5元/㎡', 1001, 1001),
    ('居民水费 3元/吨', 1002, 1001);

insert into "Wygl_Charge_HouseMeter" ("HouseID", "MeterID", "MeterTypeID", "Dynameter", "Position") values
    (1004, 'SB-101', 1, 1, '厨房'),
    (1005, 'SB-102', 1, 1, '厨房');
insert into "Wygl_Charge_DummyMeter" ("DummyMeterID", "DummyMeterName", "HouseID", "MeterKind") values ('GT-01', '1号楼公摊水表', 1002, 1);

insert into "CRM_PurveyCompanyGroup" ("GroupID", "GroupName", "ParentID") values (1, '建材', 0), (2, '五金', 1);
select setval(pg_get_serial_sequence('"CRM_PurveyCompanyGroup"', 'GroupID'), 2);
insert into "CRM_PurveyCompany" ("CompanyName", "GroupID") values ('恒达建材公司', 1), ('利民五金店', 2);
