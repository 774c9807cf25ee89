-- 报表中心：墓位销售汇总(按苑)、现金日报表(收款明细)
-- 函数读到后面的 db 文件才加的列，建立时不检查函数体
set check_function_bodies = off;

-- 墓位销售汇总：合同日期 BeginDate..EndDate(含当日)内未作废的购墓合同按苑汇总；PrecinctID 0 为全部项目，
-- YuanName 空或“全部苑”为全部；管理员看全部，其他用户只看 CRM_OperatorHouse 授权的项目
create or replace function "Report_TombSalesDetail_Summary"("PrecinctID" bigint, "BeginDate" varchar, "EndDate" varchar,
    "UserID" bigint, "YuanName" varchar default '')
returns table("PrecinctName" varchar, "YuanName" varchar, "SaleCount" bigint, "TombPriceSum" numeric, "ActualChargeSum" numeric, "PaidChargeSum" numeric)
language sql stable as $$
select p."ResName", g."ResName", count(*), sum(b."TombPrice"), sum(b."ActualChargeSum"), sum(b."PaidChargeSum")
from "Lmgl_Charge_TombBuy" b
join "Crm_HouseInfo" t on t."ID" = b."HouseID"
join "Crm_HouseInfo" p on p."ID" = t."PrecinctID"
join "Crm_HouseInfo" g on g."ResKind" = '2' and t."AncestorID" like '%|' || g."ID" || '|%'
where coalesce(b."IsCanceled", 0) = 0
  and b."ContractDate" >= cast($2 as date) and b."ContractDate" < cast($3 as date) + 1
  and ($1 = 0 or t."PrecinctID" = $1)
  and (coalesce(nullif($5, '全部苑'), '') = '' or g."ResName" = $5)
  and ($4 = 1 or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = cast($4 as varchar) and h."HouseID" = t."PrecinctID"))
group by p."ResName", g."ResName", p."ID", g."OrderID", g."ID"
order by p."ID", g."OrderID", g."ID"
$$;

-- 现金日报表：收款日期(RealDoDate) BeginUsedDate..EndUsedDate 内未作废的收款明细；其余条件空或 0 时不限
create or replace function "Finance_Report_ChargePaymentDetail"("BeginUsedDate" varchar, "EndUsedDate" varchar,
    "BeginContractDate" varchar, "EndContractDate" varchar, "PrecinctID" bigint, "DealUserID" bigint, "CustomerSource" varchar,
    "UserID" bigint, "ContractID" varchar, "CustomerName" varchar, "HouseName" varchar, "YuanName" varchar)
returns table("RealDoDate" timestamp, "BillNo" varchar, "ContractID" varchar, "CustomerName" varchar, "HouseName" varchar,
    "ChargePaid" numeric, "DealUserName" varchar)
language sql stable as $$
select f."RealDoDate", f."BillNo", b."ContractID", c."CustomerName", t."HouseName", f."ChargePaid", u."UserName"
from "Lmgl_Finance_Payment" f
join "Lmgl_Charge_TombBuy" b on b."ID" = f."TombBuyID"
join "Crm_HouseInfo" t on t."ID" = b."HouseID"
left join "Lmgl_Tenement_CustomerInfo" c on c."ID" = b."CustomerID"
left join "Lmgl_Charge_Negotiation" n on n."ID" = b."NegotiationID"
left join "System_Users" u on u."UserID" = f."DealUserID"
where coalesce(f."IsCanceled", 0) = 0
  and (coalesce($1, '') = '' or f."RealDoDate" >= cast($1 as date))
  and (coalesce($2, '') = '' or f."RealDoDate" < cast($2 as date) + 1)
  and (coalesce($3, '') = '' or b."ContractDate" >= cast($3 as date))
  and (coalesce($4, '') = '' or b."ContractDate" < cast($4 as date) + 1)
  and (coalesce($5, 0) = 0 or t."PrecinctID" = $5)
  and (coalesce($6, 0) = 0 or f."DealUserID" = $6)
  and (coalesce($7, '') = '' or n."CustomerSource" = $7)
  and (coalesce($9, '') = '' or b."ContractID" like '%' || $9 || '%')
  and (coalesce($10, '') = '' or c."CustomerName" like '%' || $10 || '%')
  and (coalesce($11, '') = '' or t."HouseName" like '%' || $11 || '%')
  and (coalesce(nullif($12, '全部苑'), '') = '' or t."AncestorID" like '%|' || (select min(g."ID") from "Crm_HouseInfo" g where g."ResKind" = '2' and g."ResName" = $12) || '|%')
  and ($8 = 1 or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = cast($8 as varchar) and h."HouseID" = t."PrecinctID"))
order by f."RealDoDate", f."ID"
$$;

-- 销售排名：合同日期 BeginDate..EndDate(含当日)内未作废合同按签约人(ContractUserID)排名，第二个结果集为各部门的合同数；
-- PrecinctID 0、BlockName(苑)空、PaidStatus 空、Department 空时不限
create or replace function "Report_TombSalesRank"("PrecinctID" bigint, "BeginDate" timestamp, "EndDate" timestamp, "UserID" varchar,
    "BlockName" varchar, "PaidStatus" varchar, "Department" varchar)
returns setof refcursor language plpgsql as $$
declare c1 refcursor := 'rank'; c2 refcursor := 'dept';
begin
    create temp table if not exists "tmp_SalesRank" ("BuyID" bigint, "SalesUserID" bigint, "DepartmentID" bigint, "ActualChargeSum" numeric) on commit drop;
    delete from "tmp_SalesRank";
    insert into "tmp_SalesRank"
    select b."ID", b."ContractUserID", b."DepartmentID", b."ActualChargeSum"
    from "Lmgl_Charge_TombBuy" b join "Crm_HouseInfo" t on t."ID" = b."HouseID"
    where coalesce(b."IsCanceled", 0) = 0
      and b."ContractDate" >= cast("Report_TombSalesRank"."BeginDate" as date) and b."ContractDate" < cast("Report_TombSalesRank"."EndDate" as date) + 1
      and (coalesce("Report_TombSalesRank"."PrecinctID", 0) = 0 or t."PrecinctID" = "Report_TombSalesRank"."PrecinctID")
      and (coalesce("Report_TombSalesRank"."BlockName", '') = '' or exists (select 1 from "Crm_HouseInfo" g where g."ResKind" = '2'
           and g."ResName" = "Report_TombSalesRank"."BlockName" and t."AncestorID" like '%|' || g."ID" || '|%'))
      and (coalesce("Report_TombSalesRank"."PaidStatus", '') = '' or cast(b."PaidStatus" as varchar) = "Report_TombSalesRank"."PaidStatus")
      and (coalesce("Report_TombSalesRank"."Department", '') = '' or cast(b."DepartmentID" as varchar) = "Report_TombSalesRank"."Department")
      and ("Report_TombSalesRank"."UserID" = '1' or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = "Report_TombSalesRank"."UserID" and h."HouseID" = t."PrecinctID"));
    open c1 for
    select cast(rank() over (order by sum(r."ActualChargeSum") desc) as int) as "RankNo", u."UserName" as "SalesName",
           d."DepartmentName", cast(count(*) as int) as "SaleCount", sum(r."ActualChargeSum") as "ActualChargeSum"
    from "tmp_SalesRank" r left join "System_Users" u on u."UserID" = r."SalesUserID"
    left join "System_Department" d on d."DepartmentID" = r."DepartmentID"
    group by r."SalesUserID", u."UserName", r."DepartmentID", d."DepartmentName"
    order by 1, 2;
    return next c1;
    open c2 for
    select coalesce(d."DepartmentName", '') as "FDepartment", cast(count(*) as int) as "DepartSum"
    from "tmp_SalesRank" r left join "System_Department" d on d."DepartmentID" = r."DepartmentID"
    group by d."DepartmentName" order by 1;
    return next c2;
end $$;

-- 墓月度分析：每日定时以 InitMonth 调用(空为本月，否则 yyyy-MM)，重算该月各苑未作废合同的签约数、成交金额、已收金额存入
-- "Report_TombMonthaAalysis"并返回；查询时(InitMonth 为 null)返回 BeginDate..EndDate 所在各月的存数，ProjectId/BlockId 0 为全部
create table if not exists "Report_TombMonthaAalysis" ("ID" bigint generated by default as identity primary key);
alter table "Report_TombMonthaAalysis" add column if not exists "Month" varchar(7);
alter table "Report_TombMonthaAalysis" add column if not exists "PrecinctID" bigint;
alter table "Report_TombMonthaAalysis" add column if not exists "PrecinctName" varchar(100);
alter table "Report_TombMonthaAalysis" add column if not exists "BlockID" bigint;
alter table "Report_TombMonthaAalysis" add column if not exists "BlockName" varchar(100);
alter table "Report_TombMonthaAalysis" add column if not exists "SaleCount" int default 0;
alter table "Report_TombMonthaAalysis" add column if not exists "SaleSum" numeric(18,2) default 0;
alter table "Report_TombMonthaAalysis" add column if not exists "PaidSum" numeric(18,2) default 0;

create or replace function "Report_TombMonthaAalysisSearch"("ProjectId" int default 0, "BlockId" int default 0, "BeginDate" varchar default '',
    "EndDate" varchar default '', "InitMonth" varchar default null)
returns table("Month" varchar, "PrecinctID" bigint, "PrecinctName" varchar, "BlockID" bigint, "BlockName" varchar, "SaleCount" int,
    "SaleSum" numeric, "PaidSum" numeric)
language plpgsql as $$
#variable_conflict use_column
declare m varchar := coalesce(nullif("InitMonth", ''), to_char(current_date, 'YYYY-MM'));
begin
    if "InitMonth" is not null then
        delete from "Report_TombMonthaAalysis" a where a."Month" = m;
        insert into "Report_TombMonthaAalysis" ("Month", "PrecinctID", "PrecinctName", "BlockID", "BlockName", "SaleCount", "SaleSum", "PaidSum")
        select m, p."ID", p."ResName", g."ID", g."ResName", count(*), sum(b."ActualChargeSum"), sum(b."PaidChargeSum")
        from "Lmgl_Charge_TombBuy" b
        join "Crm_HouseInfo" t on t."ID" = b."HouseID"
        join "Crm_HouseInfo" p on p."ID" = t."PrecinctID"
        join "Crm_HouseInfo" g on g."ResKind" = '2' and t."AncestorID" like '%|' || g."ID" || '|%'
        where coalesce(b."IsCanceled", 0) = 0 and to_char(b."ContractDate", 'YYYY-MM') = m
        group by p."ID", p."ResName", g."ID", g."ResName";
        return query select a."Month", a."PrecinctID", a."PrecinctName", a."BlockID", a."BlockName", a."SaleCount", a."SaleSum", a."PaidSum"
            from "Report_TombMonthaAalysis" a where a."Month" = m order by a."PrecinctID", a."BlockID";
        return;
    end if;
    return query select a."Month", a."PrecinctID", a."PrecinctName", a."BlockID", a."BlockName", a."SaleCount", a."SaleSum", a."PaidSum"
        from "Report_TombMonthaAalysis" a
        where (coalesce("BeginDate", '') = '' or a."Month" >= left("BeginDate", 7))
          and (coalesce("EndDate", '') = '' or a."Month" <= left("EndDate", 7))
          and (coalesce("ProjectId", 0) = 0 or a."PrecinctID" = "ProjectId")
          and (coalesce("BlockId", 0) = 0 or a."BlockID" = "BlockId")
        order by a."Month", a."PrecinctID", a."BlockID";
end $$;

-- 合同明细：未作废合同，成交金额 BeginActualChargeSum..EndActualChargeSum(0 为不限)、合同日期(含当日)、项目、洽谈业务员、苑、
-- 审核人、部门、收款状态、有无折扣(HasDisRate 1 有折扣，0 无折扣，空为不限)
create or replace function "Sales_Report_ContractDetail"("BeginActualChargeSum" numeric, "EndActualChargeSum" numeric,
    "BeginContractDate" varchar, "EndContractDate" varchar, "PrecinctID" bigint, "BusinessUserID" bigint, "UserID" bigint,
    "YuanName" varchar, "CheckUserID" int, "Department" varchar, "PaidStatus" varchar, "HasDisRate" varchar)
returns table("ContractID" varchar, "ContractDate" timestamp, "CustomerName" varchar, "HouseName" varchar, "TombPrice" numeric,
    "DiscountRate" numeric, "ActualChargeSum" numeric, "PaidChargeSum" numeric, "PaidStatusName" varchar, "BusinessUserName" varchar,
    "CheckUserName" varchar, "DepartmentName" varchar)
language sql stable as $$
select b."ContractID", b."ContractDate", c."CustomerName", t."HouseName", b."TombPrice", b."DiscountRate", b."ActualChargeSum",
       b."PaidChargeSum", s."ParamValueName", bu."UserName", cu."UserName", d."DepartmentName"
from "Lmgl_Charge_TombBuy" b
join "Crm_HouseInfo" t on t."ID" = b."HouseID"
left join "Lmgl_Tenement_CustomerInfo" c on c."ID" = b."CustomerID"
left join "Lmgl_Charge_Negotiation" n on n."ID" = b."NegotiationID"
left join "System_Users" bu on bu."UserID" = n."BusinessUserID"
left join "System_Users" cu on cu."UserID" = b."CheckedUserID"
left join "System_Department" d on d."DepartmentID" = b."DepartmentID"
left join "System_ParamValue" s on s."ParamTypeID" = 20150525 and s."ParamValue" = cast(b."PaidStatus" as varchar)
where coalesce(b."IsCanceled", 0) = 0
  and (coalesce($1, 0) = 0 or b."ActualChargeSum" >= $1)
  and (coalesce($2, 0) = 0 or b."ActualChargeSum" <= $2)
  and (coalesce($3, '') = '' or b."ContractDate" >= cast($3 as date))
  and (coalesce($4, '') = '' or b."ContractDate" < cast($4 as date) + 1)
  and (coalesce($5, 0) = 0 or t."PrecinctID" = $5)
  and (coalesce($6, 0) = 0 or n."BusinessUserID" = $6)
  and (coalesce(nullif($8, '全部苑'), '') = '' or t."AncestorID" like '%|' || (select min(g."ID") from "Crm_HouseInfo" g where g."ResKind" = '2' and g."ResName" = $8) || '|%')
  and (coalesce($9, 0) = 0 or b."CheckedUserID" = $9)
  and (coalesce($10, '') = '' or cast(b."DepartmentID" as varchar) = $10)
  and (coalesce($11, '') = '' or cast(b."PaidStatus" as varchar) = $11)
  and (coalesce($12, '') = '' or ($12 = '1') = (b."DiscountRate" < 100))
  and ($7 = 1 or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = cast($7 as varchar) and h."HouseID" = t."PrecinctID"))
order by b."ContractDate", b."ID"
$$;

-- 现金汇总表：收款日期 BeginUsedDate..EndUsedDate 内未作废的收款按合同汇总(定金、墓款、退款、合计)；其余条件空或 0 时不限
create or replace function "Finance_Report_ChargePaymentSum"("BeginUsedDate" varchar, "EndUsedDate" varchar, "PrecinctID" bigint,
    "DealUserID" bigint, "UserID" bigint, "ContractID" varchar, "CustomerName" varchar, "HouseName" varchar, "YuanName" varchar)
returns table("ContractID" varchar, "CustomerName" varchar, "HouseName" varchar, "EarnestSum" numeric, "TombSum" numeric,
    "RefundSum" numeric, "TotalSum" numeric)
language sql stable as $$
select b."ContractID", c."CustomerName", t."HouseName",
       sum(case when f."PayType" = 1 then f."ChargePaid" else 0 end), sum(case when f."PayType" = 2 then f."ChargePaid" else 0 end),
       sum(case when f."PayType" not in (1, 2) then f."ChargePaid" else 0 end), sum(f."ChargePaid")
from "Lmgl_Finance_Payment" f
join "Lmgl_Charge_TombBuy" b on b."ID" = f."TombBuyID"
join "Crm_HouseInfo" t on t."ID" = b."HouseID"
left join "Lmgl_Tenement_CustomerInfo" c on c."ID" = b."CustomerID"
where coalesce(f."IsCanceled", 0) = 0
  and (coalesce($1, '') = '' or f."RealDoDate" >= cast($1 as date))
  and (coalesce($2, '') = '' or f."RealDoDate" < cast($2 as date) + 1)
  and (coalesce($3, 0) = 0 or t."PrecinctID" = $3)
  and (coalesce($4, 0) = 0 or f."DealUserID" = $4)
  and (coalesce($6, '') = '' or b."ContractID" like '%' || $6 || '%')
  and (coalesce($7, '') = '' or c."CustomerName" like '%' || $7 || '%')
  and (coalesce($8, '') = '' or t."HouseName" like '%' || $8 || '%')
  and (coalesce(nullif($9, '全部苑'), '') = '' or t."AncestorID" like '%|' || (select min(g."ID") from "Crm_HouseInfo" g where g."ResKind" = '2' and g."ResName" = $9) || '|%')
  and ($5 = 1 or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = cast($5 as varchar) and h."HouseID" = t."PrecinctID"))
group by b."ID", b."ContractID", c."CustomerName", t."HouseName"
order by b."ContractID"
$$;

-- 可售墓位明细：状态为可售(1000000000)的墓位；PrecinctID、BlockID(苑) 0 为全部；BeginDate/EndDate 不限日期
create or replace function "Report_TombCanSaleDetail"("PrecinctID" bigint, "BeginDate" varchar, "EndDate" varchar, "UserID" bigint, "BlockID" int)
returns table("PrecinctName" varchar, "BlockName" varchar, "HouseName" varchar, "GraveNum" varchar, "TombPrice" numeric)
language sql stable as $$
select p."ResName", g."ResName", t."HouseName", r."GraveNum", r."TombPrice"
from "CRM_RoomInfo" r
join "Crm_HouseInfo" t on t."ID" = r."HouseID"
join "Crm_HouseInfo" p on p."ID" = t."PrecinctID"
left join "Crm_HouseInfo" g on g."ResKind" = '2' and t."AncestorID" like '%|' || g."ID" || '|%'
where r."RoomStatus" = '1000000000'
  and (coalesce($1, 0) = 0 or t."PrecinctID" = $1)
  and (coalesce($5, 0) = 0 or g."ID" = $5)
  and ($4 = 1 or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = cast($4 as varchar) and h."HouseID" = t."PrecinctID"))
order by p."ID", g."ID", t."OrderID", t."ID"
$$;

-- 客户来源统计：合同日期 BeginDate..EndDate 内未作废合同按洽谈的客户来源(参数 20150515)汇总；PrecinctID 0、YuanName 空或“全部苑”为全部
create or replace function "Report_CustomerSource_Summary"("BeginDate" timestamp, "PrecinctID" bigint, "EndDate" timestamp, "UserID" varchar,
    "YuanName" varchar)
returns table("CustomerSource" varchar, "SaleCount" bigint, "ActualChargeSum" numeric)
language sql stable as $$
select coalesce(s."ParamValueName", ''), count(*), sum(b."ActualChargeSum")
from "Lmgl_Charge_TombBuy" b
join "Crm_HouseInfo" t on t."ID" = b."HouseID"
left join "Lmgl_Charge_Negotiation" n on n."ID" = b."NegotiationID"
left join "System_ParamValue" s on s."ParamTypeID" = 20150515 and s."ParamValue" = n."CustomerSource"
where coalesce(b."IsCanceled", 0) = 0
  and b."ContractDate" >= cast($1 as date) and b."ContractDate" < cast($3 as date) + 1
  and (coalesce($2, 0) = 0 or t."PrecinctID" = $2)
  and (coalesce(nullif($5, '全部苑'), '') = '' or t."AncestorID" like '%|' || (select min(g."ID") from "Crm_HouseInfo" g where g."ResKind" = '2' and g."ResName" = $5) || '|%')
  and ($4 = '1' or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = $4 and h."HouseID" = t."PrecinctID"))
group by s."ParamValueName", s."OrderID"
order by s."OrderID"
$$;

-- 销售价格统计：同上范围的合同按苑汇总标价、成交价、优惠额与平均成交价
create or replace function "Report_SalesPrice_Summary"("BeginDate" timestamp, "PrecinctID" bigint, "EndDate" timestamp, "UserID" varchar,
    "YuanName" varchar)
returns table("YuanName" varchar, "SaleCount" bigint, "TombPriceSum" numeric, "ActualChargeSum" numeric, "DiscountSum" numeric, "AvgPrice" numeric)
language sql stable as $$
select g."ResName", count(*), sum(b."TombPrice"), sum(b."ActualChargeSum"), sum(b."TombPrice" - b."ActualChargeSum"), round(avg(b."ActualChargeSum"), 2)
from "Lmgl_Charge_TombBuy" b
join "Crm_HouseInfo" t on t."ID" = b."HouseID"
join "Crm_HouseInfo" g on g."ResKind" = '2' and t."AncestorID" like '%|' || g."ID" || '|%'
where coalesce(b."IsCanceled", 0) = 0
  and b."ContractDate" >= cast($1 as date) and b."ContractDate" < cast($3 as date) + 1
  and (coalesce($2, 0) = 0 or t."PrecinctID" = $2)
  and (coalesce(nullif($5, '全部苑'), '') = '' or g."ResName" = $5)
  and ($4 = '1' or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = $4 and h."HouseID" = t."PrecinctID"))
group by g."ID", g."ResName"
order by g."ID"
$$;

-- 退墓明细：未作废的退墓，退墓日期(BusinessDate)、退款日期(退款收付款 RealDoDate)、合同日期各自为空时不限；项目、洽谈业务员、苑同上
create or replace function "Sales_Report_QuitTombDetail"("BeginQuitDate" varchar, "EndQuitDate" varchar, "BeginQuitPaidDate" varchar,
    "EndQuitPaidDate" varchar, "BeginContractDate" varchar, "EndContractDate" varchar, "PrecinctID" bigint, "BusinessUserID" bigint,
    "UserID" bigint, "YuanName" varchar)
returns table("ContractID" varchar, "CustomerName" varchar, "HouseName" varchar, "ContractDate" timestamp, "ActualChargeSum" numeric,
    "QuitDate" timestamp, "QuitChargeSum" numeric, "QuitPaidDate" timestamp, "QuitPaid" numeric, "BusinessUserName" varchar)
language sql stable as $$
select b."ContractID", c."CustomerName", t."HouseName", b."ContractDate", b."ActualChargeSum", q."BusinessDate", q."ChargeSum",
       f."RealDoDate", f."ChargePaid", u."UserName"
from "Lmgl_Charge_QuitTomb" q
join "Lmgl_Charge_TombBuy" b on b."ID" = q."TombBuyID"
join "Crm_HouseInfo" t on t."ID" = b."HouseID"
left join "Lmgl_Tenement_CustomerInfo" c on c."ID" = b."CustomerID"
left join "Lmgl_Charge_Negotiation" n on n."ID" = b."NegotiationID"
left join "System_Users" u on u."UserID" = n."BusinessUserID"
left join lateral (select max(y."RealDoDate") as "RealDoDate", sum(y."ChargePaid") as "ChargePaid" from "Lmgl_Finance_Payment" y
    where y."QuitTombID" = q."ID" and coalesce(y."IsCanceled", 0) = 0 having count(*) > 0) f on true
where coalesce(q."IsCanceled", 0) = 0
  and (coalesce($1, '') = '' or q."BusinessDate" >= cast($1 as date))
  and (coalesce($2, '') = '' or q."BusinessDate" < cast($2 as date) + 1)
  and (coalesce($3, '') = '' or f."RealDoDate" >= cast($3 as date))
  and (coalesce($4, '') = '' or f."RealDoDate" < cast($4 as date) + 1)
  and (coalesce($5, '') = '' or b."ContractDate" >= cast($5 as date))
  and (coalesce($6, '') = '' or b."ContractDate" < cast($6 as date) + 1)
  and (coalesce($7, 0) = 0 or t."PrecinctID" = $7)
  and (coalesce($8, 0) = 0 or n."BusinessUserID" = $8)
  and (coalesce(nullif($10, '全部苑'), '') = '' or t."AncestorID" like '%|' || (select min(g."ID") from "Crm_HouseInfo" g where g."ResKind" = '2' and g."ResName" = $10) || '|%')
  and ($9 = 1 or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = cast($9 as varchar) and h."HouseID" = t."PrecinctID"))
order by q."BusinessDate", q."ID"
$$;

-- 换墓明细：未作废的换墓，换墓日期(BusinessDate)、合同日期为空时不限；项目、苑按原墓位，业务员为洽谈的业务员
create or replace function "Sales_Report_ChangeTombDetail"("BeginChangeDate" varchar, "EndChangeDate" varchar, "BeginContractDate" varchar,
    "EndContractDate" varchar, "PrecinctID" bigint, "BusinessUserID" bigint, "UserID" bigint, "YuanName" varchar)
returns table("ContractID" varchar, "CustomerName" varchar, "OldHouseName" varchar, "NewHouseName" varchar, "ChangeDate" timestamp,
    "OldActualChargeSum" numeric, "NewActualChargeSum" numeric, "BusinessUserName" varchar)
language sql stable as $$
select b."ContractID", c."CustomerName", t."HouseName", nh."HouseName", x."BusinessDate", x."OldActualChargeSum", x."NewActualChargeSum", u."UserName"
from "Lmgl_Charge_ChangeTomb" x
join "Lmgl_Charge_TombBuy" b on b."ID" = x."TombBuyID"
join "Crm_HouseInfo" t on t."ID" = x."OldHouseID"
left join "Crm_HouseInfo" nh on nh."ID" = x."NewHouseID"
left join "Lmgl_Tenement_CustomerInfo" c on c."ID" = b."CustomerID"
left join "Lmgl_Charge_Negotiation" n on n."ID" = b."NegotiationID"
left join "System_Users" u on u."UserID" = n."BusinessUserID"
where coalesce(x."IsCanceled", 0) = 0
  and (coalesce($1, '') = '' or x."BusinessDate" >= cast($1 as date))
  and (coalesce($2, '') = '' or x."BusinessDate" < cast($2 as date) + 1)
  and (coalesce($3, '') = '' or b."ContractDate" >= cast($3 as date))
  and (coalesce($4, '') = '' or b."ContractDate" < cast($4 as date) + 1)
  and (coalesce($5, 0) = 0 or t."PrecinctID" = $5)
  and (coalesce($6, 0) = 0 or n."BusinessUserID" = $6)
  and (coalesce(nullif($8, '全部苑'), '') = '' or t."AncestorID" like '%|' || (select min(g."ID") from "Crm_HouseInfo" g where g."ResKind" = '2' and g."ResName" = $8) || '|%')
  and ($7 = 1 or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = cast($7 as varchar) and h."HouseID" = t."PrecinctID"))
order by x."BusinessDate", x."ID"
$$;

-- 合同收款统计：未作废合同(合同日期、项目、业务员、合同号、客户、墓位、苑、部门为空或 0 时不限)及其在收款日期
-- BeginUsedDate..EndUsedDate 内的收款(给了收款日期时只列该期间有收款的合同)；Type 1 逐合同，Type 2 按部门汇总
create or replace function "Sales_Report_ContractPaid"("BeginUsedDate" varchar, "EndUsedDate" varchar, "BeginContractDate" varchar,
    "EndContractDate" varchar, "PrecinctID" bigint, "BusinessUserID" bigint, "UserID" bigint, "Type" int, "ContractID" varchar,
    "CustomerName" varchar, "HouseName" varchar, "YuanName" varchar, "Department" varchar)
returns setof refcursor language plpgsql as $$
declare c refcursor := 'paid';
begin
    create temp table if not exists "tmp_ContractPaid" ("ContractID" varchar, "CustomerName" varchar, "HouseName" varchar, "ContractDate" timestamp,
        "DepartmentName" varchar, "BusinessUserName" varchar, "ActualChargeSum" numeric, "PaidChargeSum" numeric, "PaidInDates" numeric) on commit drop;
    delete from "tmp_ContractPaid";
    insert into "tmp_ContractPaid"
    select b."ContractID", cu."CustomerName", t."HouseName", b."ContractDate", d."DepartmentName", u."UserName", b."ActualChargeSum", b."PaidChargeSum",
           coalesce((select sum(f."ChargePaid") from "Lmgl_Finance_Payment" f where f."TombBuyID" = b."ID" and coalesce(f."IsCanceled", 0) = 0
               and (coalesce($1, '') = '' or f."RealDoDate" >= cast($1 as date))
               and (coalesce($2, '') = '' or f."RealDoDate" < cast($2 as date) + 1)), 0)
    from "Lmgl_Charge_TombBuy" b
    join "Crm_HouseInfo" t on t."ID" = b."HouseID"
    left join "Lmgl_Tenement_CustomerInfo" cu on cu."ID" = b."CustomerID"
    left join "Lmgl_Charge_Negotiation" n on n."ID" = b."NegotiationID"
    left join "System_Users" u on u."UserID" = n."BusinessUserID"
    left join "System_Department" d on d."DepartmentID" = b."DepartmentID"
    where coalesce(b."IsCanceled", 0) = 0
      and (coalesce($3, '') = '' or b."ContractDate" >= cast($3 as date))
      and (coalesce($4, '') = '' or b."ContractDate" < cast($4 as date) + 1)
      and (coalesce($5, 0) = 0 or t."PrecinctID" = $5)
      and (coalesce($6, 0) = 0 or n."BusinessUserID" = $6)
      and (coalesce($9, '') = '' or b."ContractID" like '%' || $9 || '%')
      and (coalesce($10, '') = '' or cu."CustomerName" like '%' || $10 || '%')
      and (coalesce($11, '') = '' or t."HouseName" like '%' || $11 || '%')
      and (coalesce(nullif($12, '全部苑'), '') = '' or t."AncestorID" like '%|' || (select min(g."ID") from "Crm_HouseInfo" g where g."ResKind" = '2' and g."ResName" = $12) || '|%')
      and (coalesce($13, '') = '' or cast(b."DepartmentID" as varchar) = $13)
      and ((coalesce($1, '') = '' and coalesce($2, '') = '') or exists (select 1 from "Lmgl_Finance_Payment" f where f."TombBuyID" = b."ID"
           and coalesce(f."IsCanceled", 0) = 0
           and (coalesce($1, '') = '' or f."RealDoDate" >= cast($1 as date))
           and (coalesce($2, '') = '' or f."RealDoDate" < cast($2 as date) + 1)))
      and ($7 = 1 or exists (select 1 from "CRM_OperatorHouse" h where h."OperatorCode" = cast($7 as varchar) and h."HouseID" = t."PrecinctID"));
    if $8 = 2 then
        open c for select coalesce(p."DepartmentName", '') as "DepartmentName", cast(count(*) as int) as "ContractCount", sum(p."ActualChargeSum") as "ActualChargeSum",
            sum(p."PaidInDates") as "PaidInDates", sum(p."ActualChargeSum" - p."PaidChargeSum") as "UnPaidSum"
            from "tmp_ContractPaid" p group by p."DepartmentName" order by 1;
    else
        open c for select p.*, p."ActualChargeSum" - p."PaidChargeSum" as "UnPaidSum" from "tmp_ContractPaid" p order by p."ContractDate", p."ContractID";
    end if;
    return next c;
end $$;
