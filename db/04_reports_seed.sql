-- 报表中心菜单(根 203000；报表中心首页 2030 列出 Layer 3 的分组与 Layer 4 的报表)与一笔收款(现金日报表用)
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('203000', '报表中心', '', '', 1, 0, 6),
    ('2030', '报表中心首页', '203000', 'ReportCenter/ReportCenterIndex1.aspx?MenuID=2030', 2, 0, 1),
    ('203001', '销售报表', '203000', 'ReportCenter/ReportSales.aspx', 2, 1, 2),
    ('203002', '财务报表', '203000', 'ReportCenter/ReportFinance.aspx', 2, 1, 3),
    ('203005', '销售报表', '2030', '', 3, 0, 1),
    ('20300501', '墓位销售汇总表', '203005', '/ReportCenter/SaleReport/TombSalesDetailReport.aspx', 4, 1, 1),
    ('203010', '财务报表', '2030', '', 3, 0, 2),
    ('20301001', '现金日报表', '203010', '/ReportCenter/PropertyReport/CashDailyReport.aspx', 4, 1, 1)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['203000', '2030', '203001', '203002', '203005', '20300501', '203010', '20301001']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

insert into "Lmgl_Finance_Payment" ("ID", "TombBuyID", "PayType", "ChargePaid", "BillNo", "RealDoDate", "DealUserID", "IsCanceled")
select 6800, 4750, 2, 48000, 'SJ6800', current_date - 2 + time '10:00', 1, 0
where not exists (select 1 from "Lmgl_Finance_Payment" where "ID" = 6800);
select setval(pg_get_serial_sequence('"Lmgl_Finance_Payment"', 'ID'), (select max("ID") from "Lmgl_Finance_Payment"));
