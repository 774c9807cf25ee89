-- 优惠券与客户档案的菜单，一个渠道与推介人
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select * from (values
    ('201700', '渠道推介人', '201000', 'MausoleumManagement/Coupons/ChannelsManage.aspx', 2, 1, 70),
    ('201705', '优惠券发放', '201000', 'MausoleumManagement/Coupons/CouponsSend.aspx', 2, 1, 71),
    ('201710', '优惠券使用明细', '201000', 'MausoleumManagement/Coupons/CouponsUse.aspx', 2, 1, 72),
    ('201805', '客户档案', '201000', 'MausoleumManagement/CustomerService/CustomerManageList.aspx', 2, 1, 80)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['201700', '201705', '201710', '201805']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

insert into "Lmgl_Coupons_Channels" ("ID", "ParentID", "ChannelsName")
select 4000, 0, '合作单位' where not exists (select 1 from "Lmgl_Coupons_Channels" where "ID" = 4000);
insert into "Lmgl_Coupons_Introduce" ("ID", "ChannelsID", "UserName", "ChannelsNo", "MobilePhone", "BankType")
select 4000, 4000, '李推介', 'QD001', '13800000001', '1' where not exists (select 1 from "Lmgl_Coupons_Introduce" where "ID" = 4000);
select setval(pg_get_serial_sequence('"Lmgl_Coupons_Channels"', 'ID'), greatest(4000, (select max("ID") from "Lmgl_Coupons_Channels")));
select setval(pg_get_serial_sequence('"Lmgl_Coupons_Introduce"', 'ID'), greatest(4000, (select max("ID") from "Lmgl_Coupons_Introduce")));
