-- 墓区结构与墓型的菜单、墓式参数
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select * from (values
    ('204005', '墓区结构', '201000', 'TombManagement/TombTree.htm', 2, 1, 40),
    ('204010', '批量建墓位', '201000', 'MausoleumManagement/Tomb/BatchCreateTomb.aspx', 2, 1, 41)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['204005', '204010']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamInModel", "ParamType") values
    (20400505, '墓式', '墓园管理', 1)
on conflict do nothing;

-- 墓式：值为 CRM_RoomInfo.IsArt，名称同 RoomPatternSet 的显示
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark")
select v.* from (values
    (20400505, 4001, '0', '规格墓', 1, null), (20400505, 4002, '1', '艺术墓', 2, null), (20400505, 4003, '2', '生态墓', 3, null),
    (20400505, 4004, '5', '壁葬', 4, null), (20400505, 4005, '6', '花坛葬', 5, null), (20400505, 4006, '7', '草坪葬', 6, null),
    (20400505, 4007, '8', '骨灰深埋', 7, null), (20400505, 4008, '9', '一期', 8, null), (20400505, 4009, '10', '旧穴改造', 9, null)
) as v("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "Remark")
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v."ParamTypeID" and p."ParamValue" = v."ParamValue");
