-- 物业(续)的菜单：物业管理 -> 会所设置、收费标准(页面权限 202020)、会员密码解码
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select * from (values
    ('301515', '会所设置', '301000', 'CrmManagement/MemberManagement/SystemSet/MemberSalonSet/MemberSalonSet.aspx', 2, 1, 15),
    ('202020', '收费标准', '301000', 'PropertyManagement/ChargeStandardSet/ChargeStandardList.aspx', 2, 1, 20),
    ('301520', '会员密码解码', '301000', 'CRM/decode.aspx', 2, 1, 25)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['301515', '202020', '301520']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);
