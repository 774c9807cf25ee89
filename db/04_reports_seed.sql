-- 报表中心菜单(根 203000；报表中心首页 2030 列出 Layer 3 的分组与 Layer 4 的报表)与报表用的一笔销售：报表园 6800 -> 报苑 6801 -> 1号 6802，合同 HT6800(20 天前由系统管理员在墓园销售部签约)及其前天的收款 SJ6800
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

insert into "Crm_HouseInfo" ("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
select v.* from (values
    (6800, 0, '报表园', '报表园', '|0|', '1', 9, 6800),
    (6801, 6800, '报苑', '报表园-报苑', '|0|6800|', '2', 1, 6800),
    (6802, 6801, '1号', '报表园-报苑-1号', '|0|6800|6801|', '5', 1, 6800)
) v("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
where not exists (select 1 from "Crm_HouseInfo" h where h."ID" = v."ID");
select setval(pg_get_serial_sequence('"Crm_HouseInfo"', 'ID'), (select max("ID") from "Crm_HouseInfo"));
insert into "Lmgl_Tenement_CustomerInfo" ("ID", "CustomerID", "CustomerName", "CustomerType", "IsCanceled")
select 6800, 'KH6800', '钱报表', '11000', 0 where not exists (select 1 from "Lmgl_Tenement_CustomerInfo" where "ID" = 6800);
select setval(pg_get_serial_sequence('"Lmgl_Tenement_CustomerInfo"', 'ID'), (select max("ID") from "Lmgl_Tenement_CustomerInfo"));
insert into "Lmgl_Charge_TombBuy" ("ID", "ContractID", "CustomerID", "HouseID", "ContractDate", "TombPrice", "DiscountRate", "ActualChargeSum",
    "PaidChargeSum", "IsObligate", "IsSubmitCheck", "PaidStatus", "IsPaid", "IsCanceled", "SaleMode", "OpUserID", "ContractUserID", "DepartmentID")
select 6800, 'HT6800', 6800, 6802, current_date - 20, 50000, 90, 45000, 45000, 0, 2, 3, 2, 0, 0, 1, 1, 3500
where not exists (select 1 from "Lmgl_Charge_TombBuy" where "ID" = 6800);
select setval(pg_get_serial_sequence('"Lmgl_Charge_TombBuy"', 'ID'), (select max("ID") from "Lmgl_Charge_TombBuy"));
insert into "Lmgl_Finance_Payment" ("ID", "TombBuyID", "PayType", "ChargePaid", "BillNo", "RealDoDate", "DealUserID", "IsCanceled")
select 6800, 6800, 2, 45000, 'SJ6800', current_date - 2 + time '10:00', 1, 0
where not exists (select 1 from "Lmgl_Finance_Payment" where "ID" = 6800);
select setval(pg_get_serial_sequence('"Lmgl_Finance_Payment"', 'ID'), (select max("ID") from "Lmgl_Finance_Payment"));

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '20300502', '销售排名表', '203005', '/ReportCenter/SaleReport/TombSalesRankReport.aspx', 4, 1, 2
where not exists (select 1 from "System_Menu" m where m."MenuID" = '20300502');
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, '20300502', '11111', 0 where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = '20300502');

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '20300503', '墓月度分析表', '203005', '/ReportCenter/SaleReport/TombMonthaAalysisReport.aspx', 4, 1, 3
where not exists (select 1 from "System_Menu" m where m."MenuID" = '20300503');
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, '20300503', '11111', 0 where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = '20300503');

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '20300504', '门店销售汇总表', '203005', '/ReportCenter/SaleReport/ShopSalesSummaryReport.aspx', 4, 1, 4
where not exists (select 1 from "System_Menu" m where m."MenuID" = '20300504');
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, '20300504', '11111', 0 where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = '20300504');

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '20300505', '合同明细表', '203005', '/ReportCenter/SaleReport/TombSalesContractDetailReport.aspx', 4, 1, 5
where not exists (select 1 from "System_Menu" m where m."MenuID" = '20300505');
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, '20300505', '11111', 0 where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = '20300505');

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '20301002', '现金汇总表', '203010', '/ReportCenter/PropertyReport/CashDetailReport.aspx', 4, 1, 2
where not exists (select 1 from "System_Menu" m where m."MenuID" = '20301002');
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, '20301002', '11111', 0 where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = '20301002');

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '20300506', '可售墓位明细表', '203005', '/ReportCenter/SaleReport/TombCanSaleDetail.aspx', 4, 1, 6
where not exists (select 1 from "System_Menu" m where m."MenuID" = '20300506');
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, '20300506', '11111', 0 where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = '20300506');

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('20300507', '客户来源统计表', '203005', '/ReportCenter/SaleReport/CustomerSourceReport.aspx', 4, 1, 7),
    ('20300508', '销售价格统计表', '203005', '/ReportCenter/SaleReport/SalesPriceReport.aspx', 4, 1, 8)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['20300507', '20300508']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

-- 合同 HT6800 五天前申请退墓(退墓明细表用)
insert into "Lmgl_Charge_QuitTomb" ("ID", "TombBuyID", "BusinessDate", "ChargeSum", "IsSubmitCheck", "PaidStatus", "IsCanceled", "OpUserID")
select 6800, 6800, current_date - 5, 40000, 2, 2, 0, 1 where not exists (select 1 from "Lmgl_Charge_QuitTomb" where "ID" = 6800);
select setval(pg_get_serial_sequence('"Lmgl_Charge_QuitTomb"', 'ID'), (select max("ID") from "Lmgl_Charge_QuitTomb"));
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '20300509', '退墓明细表', '203005', '/ReportCenter/SaleReport/TombQuitDetailReport.aspx', 4, 1, 9
where not exists (select 1 from "System_Menu" m where m."MenuID" = '20300509');
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, '20300509', '11111', 0 where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = '20300509');

-- 合同 HT6800 三天前申请由 1号 换到 2号 6803(换墓明细表用)
insert into "Crm_HouseInfo" ("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "OrderID", "PrecinctID")
select 6803, 6801, '2号', '报表园-报苑-2号', '|0|6800|6801|', '5', 2, 6800 where not exists (select 1 from "Crm_HouseInfo" h where h."ID" = 6803);
select setval(pg_get_serial_sequence('"Crm_HouseInfo"', 'ID'), (select max("ID") from "Crm_HouseInfo"));
insert into "Lmgl_Charge_ChangeTomb" ("ID", "TombBuyID", "BusinessDate", "OldHouseID", "NewHouseID", "OldActualChargeSum", "NewActualChargeSum", "IsSubmitCheck", "IsCanceled", "OpUserID")
select 6800, 6800, current_date - 3, 6802, 6803, 45000, 47000, 2, 0, 1 where not exists (select 1 from "Lmgl_Charge_ChangeTomb" where "ID" = 6800);
select setval(pg_get_serial_sequence('"Lmgl_Charge_ChangeTomb"', 'ID'), (select max("ID") from "Lmgl_Charge_ChangeTomb"));
insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select '20300510', '换墓明细表', '203005', '/ReportCenter/SaleReport/TombChangeDetailReport.aspx', 4, 1, 10
where not exists (select 1 from "System_Menu" m where m."MenuID" = '20300510');
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, '20300510', '11111', 0 where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = '20300510');

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('20301003', '合同收款明细表', '203010', '/ReportCenter/PropertyReport/SalesContractPaidReport.aspx?ac=1', 4, 1, 3),
    ('20301004', '合同收款汇总表', '203010', '/ReportCenter/PropertyReport/SalesContractPaidReport.aspx?ac=2', 4, 1, 4)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");
insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, m, '11111', 0 from unnest(array['20301003', '20301004']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);
