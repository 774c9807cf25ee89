-- 财务收款：支付方式(参数 20201005)与菜单
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamInModel", "ParamType") values
    (20201005, '支付方式', '墓园管理', 1)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "ParamFlag")
select v.* from (values
    (20201005, 1, '1', '现金', 1, 0), (20201005, 2, '2', '刷卡', 2, 0), (20201005, 3, '3', '转账', 3, 0)
) as v("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "ParamFlag")
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v."ParamTypeID" and p."ParamValue" = v."ParamValue");

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('202015', '定金收款', '201000', 'MausoleumManagement/Finance/EarnestList.aspx', 2, 1, 40),
    ('202010', '销售收款', '201000', 'MausoleumManagement/Finance/SaleList.aspx', 2, 1, 41)
) as v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['202015', '202010']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);
