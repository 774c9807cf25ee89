-- 陵园业务流程：换墓、退墓申请流程写入 Lmgl_Charge_ChangeTomb / Lmgl_Charge_QuitTomb，表单帮助页(BPMSite/Forms/XMLCall.aspx)
-- 以流程表名 Lmgl_BPM_ChangeTomb / Lmgl_BPM_QuitTomb 读它们；合同上记正在换墓(ChangeStatus 1，完成 2)、退墓(QuitStatus 1，完成 2)的单据
alter table "Lmgl_Charge_TombBuy" add column if not exists "ChangeStatus" smallint default 0;
alter table "Lmgl_Charge_TombBuy" add column if not exists "QuitStatus" smallint default 0;
alter table "Lmgl_Charge_TombBuy" add column if not exists "ChangeTombID" bigint;
alter table "Lmgl_Charge_TombBuy" add column if not exists "QuitTombID" bigint;
-- 换墓表单按合同填入的金额
alter table "Lmgl_Charge_TombBuy" add column if not exists "DiscountRateMoney" numeric(18,2) default 0;
alter table "Lmgl_Charge_TombBuy" add column if not exists "DiscountTrade" numeric(18,2) default 0;
alter table "Lmgl_Charge_TombBuy" add column if not exists "Discount" numeric(18,2) default 0;
alter table "Lmgl_Charge_TombBuy" add column if not exists "ChargeStandardSum" numeric(18,2) default 0;
alter table "Lmgl_Charge_TombBuy" add column if not exists "MaintenanceSum" numeric(18,2) default 0;
alter table "Lmgl_Charge_TombBuy" add column if not exists "ChargeSum" numeric(18,2) default 0;
create or replace view "Lmgl_BPM_ChangeTomb" as select * from "Lmgl_Charge_ChangeTomb";
create or replace view "Lmgl_BPM_QuitTomb" as select * from "Lmgl_Charge_QuitTomb";
-- 墓位的户型与价格(在 CRM_RoomInfo)，表单帮助页以 CRM_RoomRoomPatternPrce 读
create or replace view "CRM_RoomRoomPatternPrce" as select "HouseID", "RoomPatternID", "TombPrice" from "CRM_RoomInfo";

-- 业务与流程的设置：业务类别(参数 100802 的值)、流程设置时间
alter table "BPM_Business2BPM" add column if not exists "StyleID" int;
alter table "BPM_Business2BPMProcess" add column if not exists "CreateTime" timestamp default now();

-- 施工单表单按合同填入的内容
create or replace function "CustomerService_TombConstruction_SelectInfo"("TombBuyID" int)
returns table ("TombBuyID" bigint, "ContractID" varchar, "ContractDate" varchar, "Proposer" varchar, "ContactPhone" varchar, "TombAddress" varchar,
    "CustomerUserName" varchar, "TombDesign" varchar, "TombPattern" varchar) language sql stable as $$
    select a."ID", a."ContractID", to_char(a."ContractDate", 'YYYY-MM-DD'), c."CustomerName", coalesce(a."EmptorPhone", c."MobilePhone"), h."HouseName",
        (select string_agg(u."CustomerName", ',') from "Lmgl_Charge_NegotiationCustomerUser" f join "Lmgl_Tenement_CustomerInfo" u on u."ID" = f."CustomerUserID" where f."NegotiationID" = a."NegotiationID"),
        d."ParamValueName", p."RoomPatternName"
    from "Lmgl_Charge_TombBuy" a
    left join "Lmgl_Tenement_CustomerInfo" c on c."ID" = a."CustomerID"
    left join "Crm_HouseInfo" h on h."ID" = a."HouseID"
    left join "CRM_RoomInfo" r on r."HouseID" = a."HouseID"
    left join "System_ParamValue" d on d."ParamTypeID" = 20400505 and d."ParamValue" = r."IsArt"::varchar
    left join "CRM_RoomPattern" p on p."ID" = coalesce(a."RoomPatternID", r."RoomPatternID")
    where a."ID" = $1 and a."IsCanceled" = 0
$$;

-- 合同已有的落葬单
create or replace function "EngineeringManagement_Bury_SelectInfo"("TombBuyID" int)
returns table ("TombBuyID" bigint, "OrderID" varchar, "BuryDate" varchar, "SingleUserName" varchar, "BuryContent" varchar, "ProcessState" smallint) language sql stable as $$
    select b."TombBuyID", b."OrderID", to_char(b."BuryDate", 'YYYY-MM-DD'), "Lmgl_BuryUserNameList"(b."TaskID"), b."BuryContent", b."ProcessState"
    from "Lmgl_BPM_Bury" b where b."TombBuyID" = $1 and b."IsCanceled" = 0 order by b."ID"
$$;

-- 投诉处理单(投诉流程的表单数据，按任务)的费用确认
