-- 购墓合同的参数、菜单、示例墓位(示例陵园 3500：福区 3501 - 1排 3502 - 墓位 3510..3513，艺术区 3503 - 艺术墓 3514)、客户、洽谈与选购

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamInModel", "ParamType") values
    (20051005, '墓位穴数', '墓园管理', 1),
    (20150505, '收费项目', '墓园管理', 1),
    (20150510, '计价单位', '墓园管理', 1),
    (20150520, '销售状态', '墓园管理', 1),
    (20150525, '合同收款状态', '墓园管理', 1),
    (20150535, '折扣审批人', '墓园管理', 1),
    (20150540, '默认折扣率', '墓园管理', 1)
on conflict do nothing;

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "ParamFlag")
select v.* from (values
    (20051005, 1, '1', '单穴', 1, 0), (20051005, 2, '2', '双穴', 2, 0),
    (20150505, 2, '2', '商品', 2, 0), (20150505, 4, '4', '管理费', 4, 0),
    (20150510, 1, '1', '个', 1, 0), (20150510, 2, '2', '字', 2, 0), (20150510, 3, '3', '年', 3, 0),
    (20150520, 1, '1', '洽谈', 1, 0), (20150520, 2, '2', '已选购', 2, 0), (20150520, 3, '3', '已预留', 3, 0),
    (20150520, 4, '4', '已预定', 4, 0), (20150520, 5, '5', '已购买', 5, 0),
    (20150525, 1, '1', '待审核', 1, 0), (20150525, 2, '2', '待收款', 2, 0), (20150525, 3, '3', '已收款', 3, 0),
    (20150535, 1, '系统管理员', '系统管理员', 1, 1),
    (20150540, 1, '95', '默认折扣率', 1, 0)
) as v("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID", "ParamFlag")
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v."ParamTypeID" and p."ParamValue" = v."ParamValue");

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('201520', '墓位购买', '201000', 'MausoleumManagement/Sales/TombBuyList.aspx', 2, 1, 20),
    ('201605', '购买查阅', '201000', 'MausoleumManagement/Sales/TombBuyList.aspx?MenuType=1', 2, 1, 21),
    ('201610', '合同审核', '201000', 'MausoleumManagement/Sales/ContractCheckList.aspx', 2, 1, 22),
    ('201615', '合同变更', '201000', 'MausoleumManagement/Sales/ContractChange.aspx', 2, 1, 23),
    ('201535', '换墓', '201000', 'MausoleumManagement/Sales/ChangeTombList.aspx', 2, 1, 24),
    ('201540', '退墓', '201000', 'MausoleumManagement/Sales/QuitTombList.aspx', 2, 1, 25)
) as v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
-- 201515 为收费标准选择页所用的预定菜单权限
select 1, m, '11111', 0 from unnest(array['201520', '201605', '201610', '201615', '201535', '201540', '201515']) m
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = m);

-- 合同配置附件(PrintContractSettings 的模板)
insert into "System_ReportDefinition" ("ID", "MenuID", "ReportName", "ReportContent") values
    (3500, '201520', '合同配置附件', '<meta charset="utf-8" /><h3>墓位配置附件</h3><div>合同编号：{合同编号}　经办人：{经办人}</div><div>墓位号：{墓位号}　穴型：{穴型}</div><div>墓位路径：{墓位路径}</div><div>墓型编号：{墓型编号}　墓型材料：{墓型材料}</div><div>配置附件：</div>{配置附件}<div>墓型图片：</div><li>{墓型图片1}</li><li>{墓型图片2}</li><li>{墓型图片3}</li><li>{墓型图片4}</li>')
on conflict do nothing;

insert into "Lmgl_Charge_ChargeStandard" ("ID", "ChargeID", "ChargeName", "Specification", "ChargeItemID", "PriceUnit", "Price") values
    (3500, 'SP3500', '碑文刻字', '金箔', 2, '2', 20),
    (3501, 'SP3501', '骨灰盒', '檀木', 2, '1', 1200),
    (3502, 'GL3502', '墓位管理费', '每年', 4, '3', 300)
on conflict do nothing;

insert into "CRM_RoomPattern" ("ID", "PatternID", "RoomPatternName", "BelongHouseName", "GraveNum", "Remark") values
    (3500, 'MX3500', '福寿', '福区', '2', '花岗岩')
on conflict do nothing;

insert into "Crm_HouseInfo" ("ID", "ParentID", "ResName", "HouseName", "AncestorID", "ResKind", "PrecinctID") values
    (3500, 0, '示例陵园', '示例陵园', '|0|', '1', 3500),
    (3501, 3500, '福区', '示例陵园-福区', '|0|3500|', '2', 3500),
    (3502, 3501, '1排', '示例陵园-福区-1排', '|0|3500|3501|', '3', 3500),
    (3510, 3502, '01号', '示例陵园-福区-1排-01号', '|0|3500|3501|3502|', '5', 3500),
    (3511, 3502, '02号', '示例陵园-福区-1排-02号', '|0|3500|3501|3502|', '5', 3500),
    (3512, 3502, '03号', '示例陵园-福区-1排-03号', '|0|3500|3501|3502|', '5', 3500),
    (3513, 3502, '04号', '示例陵园-福区-1排-04号', '|0|3500|3501|3502|', '5', 3500),
    (3503, 3500, '艺术区', '示例陵园-艺术区', '|0|3500|', '2', 3500),
    (3514, 3503, 'A01', '示例陵园-艺术区-A01', '|0|3500|3503|', '5', 3500)
on conflict do nothing;
select setval(pg_get_serial_sequence('"Crm_HouseInfo"', 'ID'), (select max("ID") from "Crm_HouseInfo"));

insert into "CRM_RoomInfo" ("ID", "HouseID", "RoomStatus", "GraveNum", "IsArt", "TombPrice", "RoomPatternID") values
    (3510, 3510, '1000000000', '2', 0, 50000, 3500),
    (3511, 3511, '1000000000', '2', 0, 52000, 3500),
    (3512, 3512, '1000000000', '2', 0, 54000, 3500),
    (3513, 3513, '1000000000', '2', 0, 56000, 3500),
    (3514, 3514, '1000000000', '2', 1, 80000, 3500)
on conflict do nothing;

-- 艺术墓 A01 在区块 3500(基价 80000)
insert into "CRM_BlockInfo" ("ID", "BasePrice") values (3500, 80000) on conflict do nothing;
insert into "CRM_BlockSaleInfo" ("ID", "HouseID", "BlockID", "SaleArea", "ResName") values (3500, 3514, 3500, 2.5, '艺术区A01') on conflict do nothing;

-- 购买人张建国(3500)，使用人张父(3501)、张母(3502)；洽谈 3500..3504 已选购墓位 3510..3514
insert into "Lmgl_Tenement_CustomerInfo" ("ID", "CustomerID", "CustomerName", "CustomerType", "Gender", "MobilePhone", "Phone", "MailAddress") values
    (3500, 'KH3500', '张建国', '11000', '1', '13900003500', '', '上海市长宁路1号'),
    (3501, 'KH3501', '张父', '00100', '1', '', '', '上海市长宁路1号'),
    (3502, 'KH3502', '张母', '00100', '0', '', '', '上海市长宁路1号')
on conflict do nothing;

insert into "Lmgl_Charge_Negotiation" ("ID", "CustomerID", "BusinessID", "NegotiationContent", "Status", "OpUserID") values
    (3500, 3500, 'XT3500', '双穴', 2, 1), (3501, 3500, 'XT3501', '双穴', 2, 1),
    (3502, 3500, 'XT3502', '双穴', 2, 1), (3503, 3500, 'XT3503', '双穴', 2, 1),
    (3504, 3500, 'XT3504', '艺术墓', 2, 1)
on conflict do nothing;

insert into "Lmgl_Charge_NegotiationCustomerUser" ("ID", "NegotiationID", "CustomerUserID") values
    (3500, 3500, 3501), (3501, 3500, 3502), (3502, 3501, 3501), (3503, 3502, 3501), (3504, 3503, 3502), (3505, 3504, 3501)
on conflict do nothing;

insert into "Lmgl_Charge_Choose" ("ID", "NegotiationID", "HouseID", "RoomPatternID", "IsObligate", "OpUserID") values
    (3500, 3500, 3510, 3500, 0, 1), (3501, 3501, 3511, 3500, 0, 1),
    (3502, 3502, 3512, 3500, 0, 1), (3503, 3503, 3513, 3500, 0, 1),
    (3504, 3504, 3514, 3500, 0, 1)
on conflict do nothing;

-- 销售部门(TypeID 3)
insert into "System_Department" ("DepartmentID", "DepartmentName", "FatherDepartmentID", "AncestorID", "AncestorName", "Status", "TypeID")
select 3500, '墓园销售部', 1, '|0|1|', '总公司-墓园销售部', 1, 3
where not exists (select 1 from "System_Department" where "DepartmentID" = 3500);
