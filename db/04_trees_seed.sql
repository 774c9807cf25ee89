-- 各分类树的几个分类，设备，试卷，培训班及其负责人(张三负责第一个班)，学历(参数 5)

insert into "Archives_Catalog" ("ArchivesId", "ParentId", "ArchivesName", "OrderID") values
    (2, 0, '档案类别', 0), (3, 2, '文书档案', 1), (4, 3, '行政文书', 1), (5, 2, '会计档案', 2);
insert into "Knowledge_Directory" ("DirID", "ParentID", "DirName", "OrderID") values
    (2, 0, '信息中心', 0), (3, 2, '公司新闻', 1), (4, 2, '规章制度', 2), (5, 4, '行政制度', 1);
insert into "Asset_Class" ("ID", "FatherID", "Name", "OrderID") values
    (1, 0, '办公设备', 1), (2, 1, '电脑', 1), (3, 0, '车辆', 2);
insert into "Asset_ConsumablesClass" ("ID", "FatherID", "Name", "OrderID") values
    (1, 0, '办公用品', 1), (2, 1, '纸张', 1), (3, 0, '清洁用品', 2);
insert into "Contract_Catalog" ("ID", "ParentID", "Name", "OrderID") values
    (1, 0, '销售合同', 1), (2, 1, '墓穴销售合同', 1), (3, 0, '采购合同', 2);
insert into "Wygl_Equip_Class" ("ID", "ParentID", "AncestorID", "Name", "OrderID", "Remark") values
    (1, 0, '|', '电梯', 1, '台'), (2, 1, '|1|', '客梯', 1, '台'), (3, 0, '|', '给排水', 2, '套'), (4, 3, '|3|', '水泵', 1, '台');
insert into "Wygl_Equip_Equip" ("ID", "EquipID", "EquipName", "ClassID", "HouseID") values
    (1, 'E001', '1号客梯', 2, 1), (2, 'E002', '2号客梯', 2, 2), (3, 'P001', '生活水泵', 4, 1);
-- 物料分类由仓库的种子数据给出时不再加
with c1 as (insert into "Wygl_StoreHouse_MaterialClass" ("ParentID", "ClassName", "AncestorID")
        select 0, '五金', '|0|' where not exists (select 1 from "Wygl_StoreHouse_MaterialClass") returning "ID")
insert into "Wygl_StoreHouse_MaterialClass" ("ParentID", "ClassName", "AncestorID")
select "ID", '紧固件', '|' || "ID" || '|' from c1
union all select 0, '清洁用品', '|0|' from c1;
insert into "Wygl_Rent_ContractCheckItem" ("ID", "ParentID", "CheckItemName", "OrderID") values
    (1, 0, '钥匙', 1), (2, 1, '大门钥匙', 1), (3, 0, '水电表', 2), (4, 3, '电表读数', 1);
insert into "Exam_TestPaper" ("ID", "TestPaperName", "IsTestee") values
    (1, '新员工入职考试', 1), (2, '安全知识测验', 0);
insert into "HR_TrainingClass" ("ClassID", "ParentID", "ClassName", "Depict") values
    ('01', '', '管理类', '管理课程'), ('0101', '01', '领导力', '中层管理'), ('02', '', '技能类', '岗位技能'), ('0201', '02', '电工', '电工上岗');
insert into "Register_TrainingClass" ("ID", "TrainingClassName") values
    (1, '新员工培训班'), (2, '安全培训班');
insert into "Register_ClassSystemUser" ("ClassID", "UserID") values (1, 2);

-- 以上编号都小于 100，新增的从 101 起
select setval(pg_get_serial_sequence('"' || t || '"', c), 100)
from (values ('Archives_Catalog', 'ArchivesId'), ('Knowledge_Directory', 'DirID'), ('Asset_Class', 'ID'),
    ('Asset_ConsumablesClass', 'ID'), ('Contract_Catalog', 'ID'), ('Wygl_Equip_Class', 'ID'), ('Wygl_Equip_Equip', 'ID'),
    ('Wygl_Rent_ContractCheckItem', 'ID'), ('Exam_TestPaper', 'ID'),
    ('Register_TrainingClass', 'ID')) as s(t, c);

insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values (5, '学历', 0)
on conflict do nothing;
insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID")
select v.* from (values
    (5::bigint, 1, '1', '博士', 1), (5, 2, '2', '硕士', 2), (5, 3, '3', '本科', 3), (5, 4, '4', '大专', 4), (5, 5, '5', '高中', 5)
) as v(t, i, val, name, o)
where not exists (select 1 from "System_ParamValue" p where p."ParamTypeID" = v.t and p."ParamValueID" = v.i);
