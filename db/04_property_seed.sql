-- 物业(房产树)的种子：菜单(物业管理 -> 房产设置、面积变更明细)、房型 1019、车位类型 1025、房间性质 1035、户型格局 1017、朝向 1018、
-- 小区物业类型 30150510，两个户型模板
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select * from (values
    ('301000', '物业管理', '', '', 1, 0, 6),
    ('301505', '房产设置', '301000', 'CRM/HouseSet/HouseSet.aspx', 2, 1, 5),
    ('301510', '面积变更明细', '301000', 'CrmManagement/MemberManagement/SystemSet/HouseSet/HouseAreaChageIndex.aspx', 2, 1, 10)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['301000', '301505', '301510']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamInModel", "ParamType") values
    (1019, '房型', '物业管理', 1),
    (1025, '车位类型', '物业管理', 1),
    (1035, '房间性质', '物业管理', 1),
    (1017, '户型格局', '物业管理', 1),
    (1018, '朝向', '物业管理', 1),
    (30150510, '小区物业类型', '物业管理', 1)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select v.* from (values
    (1019::bigint, 1, '1', '住宅', 1), (1019, 2, '2', '商铺', 2), (1019, 3, '3', '办公', 3),
    (1025, 1, '1', '地面车位', 1), (1025, 2, '2', '地下车位', 2),
    (1035, 1, '1', '自用', 1), (1035, 2, '2', '出租', 2),
    (1017, 1, '1', '两室一厅', 1), (1017, 2, '2', '三室两厅', 2),
    (1018, 1, '1', '南北', 1), (1018, 2, '2', '东西', 2),
    (30150510, 1, '1', '住宅小区', 1), (30150510, 2, '2', '商业楼宇', 2)
) as v(t, i, val, name, o)
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v.t and p."ParamValueID" = v.i);

insert into "CRM_RoomDetail" ("ID", "RoomDetailName", "PatternID", "TowardID", "ChargeArea", "BuildingArea", "UsefulArea")
select * from (values (1, '甲型', '1', '1', 89.50, 95.00, 80.00), (2, '乙型', '2', '1', 120.00, 130.00, 110.00)) v
where not exists (select 1 from "CRM_RoomDetail" d where d."ID" = v.column1);
select setval(pg_get_serial_sequence('"CRM_RoomDetail"', 'ID'), greatest((select max("ID") from "CRM_RoomDetail"), 1));
