-- 工作流：一个流程(请假申请，两步：申请人提交，admin 审批)及其表单(在 /BPMSite/Forms；表单路径相对 ../Forms/，
-- 从主程序的 /OfficeManagement/Forms 也到同一表单)，办公管理下的工作流菜单与管理员角色的权限
insert into "BPM_Process" ("ProcessName", "FolderName", "PostForm", "ProcessForm", "ReadForm", "SNPrefix", "OrderID")
select '请假申请', '行政办公', '../../BPMSite/Forms/Leave.aspx', '../../BPMSite/Forms/Leave.aspx', '../../BPMSite/Forms/Leave.aspx', 'QJ', 1
where not exists (select 1 from "BPM_Process" where "ProcessName" = '请假申请');

insert into "BPM_ProcessNode" ("ID", "ProcessName", "NodeName", "OrderID", "Participant", "X", "Y")
select v."ID", '请假申请', v."NodeName", v."OrderID", v."Participant", v."X", v."Y"
from (values (5000, '申请', 1, null::varchar, 40, 40), (5001, '审批', 2, 'admin', 240, 40)) v("ID", "NodeName", "OrderID", "Participant", "X", "Y")
where not exists (select 1 from "BPM_ProcessNode" n where n."ID" = v."ID");

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
select v.* from (values
    ('10105000', '发起流程', '101000', 'OfficeManagement/WorkFlow/PostRequest.aspx', 2, 1, 50),
    ('10105001', '我的待办', '101000', 'OfficeManagement/WorkFlow/TaskList.aspx', 2, 1, 51),
    ('10105002', '流程草稿', '101000', 'OfficeManagement/WorkFlow/Draft.aspx', 2, 1, 52),
    ('10105003', '我的申请', '101000', 'OfficeManagement/WorkFlow/My.aspx', 2, 1, 53),
    ('10105004', '流程查询', '101000', 'OfficeManagement/WorkFlow/History_All.aspx', 2, 1, 54)
) v("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID")
where not exists (select 1 from "System_Menu" m where m."MenuID" = v."MenuID");

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight")
select 1, v."MenuID", '11111', 0 from (values ('10105000'), ('10105001'), ('10105002'), ('10105003'), ('10105004')) v("MenuID")
where not exists (select 1 from "System_RoleRight" r where r."RoleID" = 1 and r."MenuID" = v."MenuID");
