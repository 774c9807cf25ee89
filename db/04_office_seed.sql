-- 办公：菜单与权限，信息栏目，公文类别等参数，会议室、会议流程与一次会议(会议由会议管理发布为信息)

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('90102005', '会议室管理', '100000', 'SystemManager/system/MeetingRoomList.aspx', 2, 1, 60),
    ('101000', '办公管理', '', '', 1, 0, 2),
    ('10100005', '新闻中心', '101000', 'OfficeManagement/NewsIndex.aspx', 2, 1, 5),
    ('10100010', '信息查询', '101000', 'OfficeManagement/Main/MoreNews.aspx', 2, 1, 10),
    ('1040300510', '信息发布', '101000', 'OfficeManagement/SystemManager/system/PublishQueryList.aspx', 2, 1, 15),
    ('10100020', '发文', '101000', 'OfficeManagement/RoutinelyManager/Document/SendIndex.aspx', 2, 1, 20),
    ('10100025', '收文', '101000', 'OfficeManagement/RoutinelyManager/Document/ReceiveIndex.aspx', 2, 1, 25);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '90102005', '11111', 0),
    (1, '101000', '11111', 0),
    (1, '10100005', '11111', 0),
    (1, '10100010', '11111', 0),
    (1, '1040300510', '11111', 0),
    (1, '10100020', '11111', 0),
    (1, '10100025', '11111', 0);

-- 70208005/1 短信通知(1 启用)；10052001 公文类别(值同编号)；10052003/1 公文默认定时提醒(1 是)
insert into "System_ParamType" ("ParamTypeID", "ParamTypeName", "ParamType") values
    (70208005, '短信通知', 1),
    (10052001, '公文类别', 0),
    (10052003, '公文定时提醒', 1);

insert into "System_ParamValue" ("ParamTypeID", "ParamValueID", "ParamValue", "ParamValueName", "OrderID") values
    (70208005, 1, '0', '启用短信通知', 1),
    (10052001, 1, '1', '通知', 1),
    (10052001, 2, '2', '请示', 2),
    (10052001, 3, '3', '报告', 3),
    (10052001, 4, '4', '函', 4),
    (10052003, 1, '1', '默认定时提醒', 1);

insert into "WEB_ResourceKind" ("KindID", "KindName", "Status", "Flag", "AncestorID", "OrderID") values
    ('1001', '公司新闻', 1, 0, '|', 1),
    ('1002', '通知公告', 1, 0, '|', 2),
    ('100201', '人事通知', 1, 0, '|1002|', 3),
    ('1003', '会议信息', 1, 0, '|', 4);

insert into "System_MeetingRoom" ("RoomID", "RoomName", "RoomStatus", "RoomEquipment", "Summary") values
    (1, '第一会议室', '1', '投影仪、白板', '二十人');

insert into "WF_Flow" ("FlowID", "FlowName", "FlowCatalog") values (1, '会议审批流程', '4');

insert into "Meeting_Meeting" ("MeetingID", "Title", "FlowID", "RoomID", "Persons", "RecordPersons", "OtherPerson", "BeginDate", "EndDate", "Summary", "MeetingStatus") values
    (1, '年度工作会议', 1, 1, '系统管理员,张三', '系统管理员', '', '2026-01-10 09:00', '2026-01-10 11:00', '总结全年工作，布置来年计划', '已召开');

insert into "Meeting_Schedule" ("MeetingID", "Topic", "Persons", "Project", "Customer", "IsPublic") values
    (1, '年度工作总结', '系统管理员', '全公司', '', 1),
    (1, '人事调整(不公开)', '系统管理员', '人事', '', 0);

insert into "Meeting_Note" ("MeetingID", "Topic", "ExecPerson", "DuePerson", "BeginDate", "EndDate") values
    (1, '编制来年预算', '张三', '系统管理员', '2026-01-11', '2026-01-31');

insert into "WEB_Resource" ("ResourceID", "TypeID", "KindID", "Title", "CreateBy", "PublicDate", "StartDate", "LimitDay", "State", "FromBy", "TopPoint") values
    (1, 2, '1003', '会议信息：年度工作会议', 1, '2026-01-09', '2026-01-09', 0, 2, '1', 0);
