-- 墓型销售统计表(ReportCenter/SaleReport/TombPatternSalesReportView)读的合同所在项目(签约、改约时取墓位的 PrecinctID)；
-- 它读的艺术区块列(CRM_BlockInfo 在 02_tombbuy.sql，其后才建)加在 04_dashboard_seed.sql
alter table "Lmgl_Charge_TombBuy" add column if not exists "PrecinctID" bigint;

-- 投诉与咨询看板(DashBorad/AccuseChart、ConsultChart)：投诉处理单(工作流表单，TaskID 为其任务；
-- 类别 投诉/咨询，升级级别 2 黄、3 橙、4 红，完成日期空为未完成)与服务类型树
create table if not exists "BPM_投诉处理单" ("TaskID" int primary key);
alter table "BPM_投诉处理单" add column if not exists "类别" varchar(20);
alter table "BPM_投诉处理单" add column if not exists "登记日期" timestamp default now();
alter table "BPM_投诉处理单" add column if not exists "服务类型ID" int;
alter table "BPM_投诉处理单" add column if not exists "咨询分类" varchar(20);
alter table "BPM_投诉处理单" add column if not exists "升级级别" int default 0;
alter table "BPM_投诉处理单" add column if not exists "完成日期" timestamp;
alter table "BPM_投诉处理单" add column if not exists "维修级别" varchar(50);
alter table "BPM_投诉处理单" add column if not exists "费用确认_维修费用_公司承担" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_维修费用_施工单位承担" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_维修费用_客户自行承担" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_维修费用_小计" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_赔偿费用_公司承担_赔偿" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_赔偿费用_公司承担_住宿" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_赔偿费用_公司承担_其他" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_赔偿费用_公司承担_小计" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_赔偿费用_施工单位承担_赔偿" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_赔偿费用_施工单位承担_住宿" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_赔偿费用_施工单位承担_其他" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_赔偿费用_施工单位承担_小计" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_合计" numeric(18,2) default 0;
alter table "BPM_投诉处理单" add column if not exists "费用确认_支付日期" timestamp;

create table if not exists "BPM_ServicesType" ("ServicesTypeID" int primary key);
alter table "BPM_ServicesType" add column if not exists "ServiceTypeName" varchar(50);
alter table "BPM_ServicesType" add column if not exists "ParentID" int default 0;
alter table "BPM_ServicesType" add column if not exists "OrderID" int default 0;

-- 登记日期在 BeginDate..EndDate(含两端的日子；空为不限)的一类单子
create or replace function "BPM_Complaints"("Kind" varchar, "BeginDate" varchar, "EndDate" varchar)
returns setof "BPM_投诉处理单" language sql stable as $$
select * from "BPM_投诉处理单" b
where b."类别" = $1
  and (coalesce($2, '') = '' or b."登记日期" >= cast($2 as date))
  and (coalesce($3, '') = '' or b."登记日期" < cast($3 as date) + 1)
$$;

-- 投诉按服务类型：ServicesTypeID 空或 0 为第一层，否则其下一层；每类计其自身及下层各类的投诉，IsLeaf 1 为无下层
create or replace function "BPM_ComplaintReport_ServicesType"("BeginDate" varchar default '', "EndDate" varchar default '',
    inout "ServicesTypeID" varchar default '0', out "ServiceTypeName" varchar, out "IsLeaf" int, out "ComplainCount" bigint)
returns setof record language sql stable as $$
with recursive sub("Root", "ID") as (
    select s."ServicesTypeID", s."ServicesTypeID" from "BPM_ServicesType" s where s."ParentID" = cast(coalesce(nullif($3, ''), '0') as int)
    union all
    select sub."Root", c."ServicesTypeID" from sub join "BPM_ServicesType" c on c."ParentID" = sub."ID")
select cast(s."ServicesTypeID" as varchar), s."ServiceTypeName",
    case when exists (select 1 from "BPM_ServicesType" c where c."ParentID" = s."ServicesTypeID") then 0 else 1 end,
    (select count(*) from "BPM_Complaints"('投诉', $1, $2) b join sub on sub."ID" = b."服务类型ID" where sub."Root" = s."ServicesTypeID")
from "BPM_ServicesType" s
where s."ParentID" = cast(coalesce(nullif($3, ''), '0') as int)
order by s."OrderID", s."ServicesTypeID"
$$;

-- 投诉升级：各色升级的投诉数
create or replace function "BPM_ComplaintReport_Upgrade"("BeginDate" varchar default '', "EndDate" varchar default '')
returns table("YellowCount" bigint, "OrangeCount" bigint, "RedCount" bigint) language sql stable as $$
select count(*) filter (where "升级级别" = 2), count(*) filter (where "升级级别" = 3), count(*) filter (where "升级级别" = 4)
from "BPM_Complaints"('投诉', $1, $2)
$$;

-- 投诉费用：确认的维修费用(公司、施工单位、客户自行承担及小计)、赔偿费用小计与合计
create or replace function "BPM_ComplaintReport_Fee"("BeginDate" varchar default '', "EndDate" varchar default '')
returns table("WXFee_GSCD" numeric, "WXFee_SGDWCD" numeric, "WXFee_KHZXCD" numeric, "WXFee_XJ" numeric,
    "PCFee_GSCD_XJ" numeric, "PCFee_SGDWCD_XJ" numeric, "HJ" numeric) language sql stable as $$
select coalesce(sum("费用确认_维修费用_公司承担"), 0), coalesce(sum("费用确认_维修费用_施工单位承担"), 0),
    coalesce(sum("费用确认_维修费用_客户自行承担"), 0), coalesce(sum("费用确认_维修费用_小计"), 0),
    coalesce(sum("费用确认_赔偿费用_公司承担_小计"), 0), coalesce(sum("费用确认_赔偿费用_施工单位承担_小计"), 0), coalesce(sum("费用确认_合计"), 0)
from "BPM_Complaints"('投诉', $1, $2)
$$;

-- 处理时效：已完成投诉从登记到完成的平均天数
create or replace function "BPM_Complaint_ProcessingTime_AvgByDay"("BeginDate" varchar default '', "EndDate" varchar default '')
returns table("ComplaintCount" bigint, "FinishedCount" bigint, "AvgDays" numeric) language sql stable as $$
select count(*), count("完成日期"), coalesce(round(avg(cast("完成日期" as date) - cast("登记日期" as date)), 1), 0)
from "BPM_Complaints"('投诉', $1, $2)
$$;

-- 完成情况：投诉数、已完成、未完成与完成率(%)
create or replace function "BPM_ComplaintReport_Complete"("BeginDate" varchar default '', "EndDate" varchar default '')
returns table("TotalCount" bigint, "FinishedCount" bigint, "UnfinishedCount" bigint, "CompleteRate" numeric) language sql stable as $$
select count(*), count("完成日期"), count(*) - count("完成日期"), case when count(*) = 0 then 0 else round(100.0 * count("完成日期") / count(*), 1) end
from "BPM_Complaints"('投诉', $1, $2)
$$;

-- 咨询分类：咨询数与墓位、价格、服务及其他咨询各数
create or replace function "BPM_ComplaintReport_ZX"("BeginDate" varchar default '', "EndDate" varchar default '')
returns table("ZXCount" bigint, "MWZX" bigint, "JGZX" bigint, "FWZX" bigint, "QTZX" bigint) language sql stable as $$
select count(*), count(*) filter (where "咨询分类" = '墓位咨询'), count(*) filter (where "咨询分类" = '价格咨询'),
    count(*) filter (where "咨询分类" = '服务咨询'), count(*) filter (where coalesce("咨询分类", '') not in ('墓位咨询', '价格咨询', '服务咨询'))
from "BPM_Complaints"('咨询', $1, $2)
$$;
