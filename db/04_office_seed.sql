-- 办公：菜单与权限

insert into "System_Menu" ("MenuID", "MenuName", "FatherMenuID", "URL", "Layer", "IsLeaf", "OrderID") values
    ('90102005', '会议室管理', '100000', 'SystemManager/system/MeetingRoomList.aspx', 2, 1, 60);

insert into "System_RoleRight" ("RoleID", "MenuID", "MenuRight", "ViewRight") values
    (1, '90102005', '11111', 0);
