/*
 * Manages desktop layouts: the module set and layout of each role in System_RoleDesk, and each
 * user's tabs holding system or self-built modules in System_UserDesk. Methods for the current
 * user take @UserID from the list UserParam returns, and those that change data call Changeable
 * first, which throws when the user's desk is locked. DeskInit seeds a user's first tab from the
 * user's roles, and the single-desk methods reach that tab through the FirstTab subquery. Layout
 * XML is parsed by Load and applied by SaveLayout, one update per M element, in one batch.
 */
using System.Collections;
using System.Data;
using System.Text;
using System.Xml;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 桌面：系统模块(System_DeskModule，ModuleUrl 为用户控件)，角色的桌面(System_RoleDesk)，用户的桌面选项卡(System_UserDeskTab)、
    /// 用户自建的网页模块(System_UserModule)与各选项卡上的模块(System_UserDesk：ModuleID 为系统模块，为 0 时 UserModuleID 为自建模块)。
    /// Area 为所在栏(0 左、1 中、2 右)，Flag 为展开(1)或收起(0)，OrderID 为栏内顺序；布局以
    /// &lt;Desk TabID=".."&gt;&lt;M RoleID=".." ModuleID=".." UserModuleID=".." Area=".." OrderID=".." Flag=".."/&gt;..&lt;/Desk&gt; 保存
    /// </summary>
    public class SystemRoleDesk : BusinessBase
    {
        /// <summary>
        /// Each desk row takes its name, URL and height from the system module when ModuleID is
        /// positive, and otherwise from the self-built module; both joins are Left, so a row whose
        /// module is gone still appears, with nulls.
        /// </summary>
        private const string UserDeskColumns = @"Select D.ID,D.UserID,D.TabID,D.ModuleID,D.UserModuleID,D.Area,D.Flag,D.OrderID,
Case When D.ModuleID>0 Then M.ModuleName Else U.ModuleName End As ModuleName,
Case When D.ModuleID>0 Then M.ModuleUrl Else U.ModuleUrl End As ModuleUrl,
Case When D.ModuleID>0 Then M.Height Else U.Height End As Height
From System_UserDesk D Left Join System_DeskModule M On M.ID=D.ModuleID Left Join System_UserModule U On U.ID=D.UserModuleID";

        /// <summary>
        /// 用户(@UserID)的第一个选项卡：旧式桌面与模块选择用它
        /// </summary>
        private const string FirstTab = "(Select Top 1 ID From System_UserDeskTab Where UserID=@UserID Order By OrderID,ID)";

        public SystemRoleDesk()
            : base("System_RoleDesk", "ID", "ID")
        {
        }

        /// <summary>
        /// 当前用户的桌面锁定时(用户设置 UserDeskLock 为 1)不能修改
        /// </summary>
        private static ParameterList Changeable()
        {
            // The lock check comes before any change; callers add their own parameters to the list
            // this returns, which already serves @UserID.
            if (new SystemUserSetting().Get("UserDeskLock", SystemUsers.UserID) == "1")
                throw new System.Exception("桌面已锁定，不能修改！");
            return UserParam();
        }

        private static ParameterList Param(ParameterList p, string name, object value)
        {
            // Every value goes through CNullToInt64 and in as BigInt, so ids and layout numbers
            // such as Area, OrderID and Flag all share this path; p is returned so calls can be
            // nested.
            p.addParameter(name, SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(value));
            return p;
        }

        #region 用户桌面
        /// <summary>
        /// 当前用户的桌面选项卡(ID、TabName、ShowMode)
        /// </summary>
        public DataTable UserDeskTabs()
        {
            // Scoped to the current user through @UserID from UserParam; no lock check is needed
            // for reading.
            return GetTable("Select ID,TabName,ShowMode From System_UserDeskTab Where UserID=@UserID Order By OrderID,ID", UserParam());
        }

        /// <summary>
        /// 当前用户的第一个桌面：按所属角色的桌面建一个选项卡，角色的模块与布局放在上面
        /// </summary>
        public void DeskInit()
        {
            // Two inserts run in one batch, so SCOPE_IDENTITY in the second is the tab just
            // created. The tab's ShowMode comes from the user's lowest-numbered role, or 0 with no
            // role. A module found on several roles is merged by ModuleID into one row with the
            // smallest Area and OrderID: Area 2 on one role and Area 0 on another puts it in Area
            // 0. A second call adds another tab.
            Exec(@"Insert Into System_UserDeskTab(UserID,TabName,ShowMode,OrderID)
Select @UserID,'我的桌面',IsNull((Select Top 1 R.ShowMode From System_Roles R Inner Join System_RoleUser U On U.RoleID=R.RoleID Where U.UserID=@UserID Order By R.RoleID),0),1
Insert Into System_UserDesk(UserID,TabID,ModuleID,UserModuleID,Area,Flag,OrderID)
Select @UserID,SCOPE_IDENTITY(),D.ModuleID,0,Min(D.Area),1,Min(D.OrderID) From System_RoleDesk D
Where D.RoleID In (Select RoleID From System_RoleUser Where UserID=@UserID) Group By D.ModuleID", UserParam());
        }

        /// <summary>
        /// 用户第一个选项卡上的系统模块(旧式桌面)
        /// </summary>
        public DataTable QueryUserDesk(string userId)
        {
            // userId is an argument here, not the current user, and no lock check applies.
            ParameterList p = Param(new ParameterList(), "@UserID", userId);
            // Only system modules (ModuleID>0) on the user's first tab are returned; self-built
            // modules are left out.
            return GetTable(UserDeskColumns + @" Where D.UserID=@UserID And D.ModuleID>0
And D.TabID=" + FirstTab + @" Order By D.Area,D.OrderID,D.ID", p);
        }

        /// <summary>
        /// 用户某选项卡上的模块
        /// </summary>
        public DataTable QueryUserDesk(string userId, long tabId)
        {
            ParameterList p = Param(Param(new ParameterList(), "@UserID", userId), "@TabID", tabId);
            return GetTable(UserDeskColumns + " Where D.UserID=@UserID And D.TabID=@TabID Order By D.Area,D.OrderID,D.ID", p);
        }

        /// <summary>
        /// 修改当前用户的选项卡(键 TabName、ShowMode)
        /// </summary>
        public ReturnCode EditTab(Hashtable ht, long id)
        {
            ParameterList p = Param(Changeable(), "@ID", id);
            // FieldSql writes the SET parameters into p next to @ID and @UserID; the UserID
            // condition limits the update to the current user's own tab.
            return Exec("Update System_UserDeskTab Set " + FieldSql(ht, p, false) + " Where ID=@ID And UserID=@UserID", p);
        }

        /// <summary>
        /// 当前用户新建选项卡(键 TabName、ShowMode)，返回其编号
        /// </summary>
        public object AddTab(Hashtable ht)
        {
            // UserID goes into ht so the insert writes it like any other column.
            ht["UserID"] = SystemUsers.UserID;
            ParameterList p = Changeable();
            // The next OrderID is one past the user's highest: tabs ordered 1 and 3 give 4, and no
            // tabs give 1.
            ht["OrderID"] = PublicFuction.CNullToInt(GetTable("Select IsNull(Max(OrderID),0)+1 From System_UserDeskTab Where UserID=@UserID", p).Rows[0][0]);
            // Every column, UserID included, now comes from ht, so the insert builds its
            // parameters in a fresh list.
            p = new ParameterList();
            // The identity of the new tab is returned as read from the first cell.
            return GetTable("Insert Into System_UserDeskTab" + FieldSql(ht, p, true) + "\nSelect SCOPE_IDENTITY()", p).Rows[0][0];
        }

        /// <summary>
        /// 删除当前用户的选项卡及其上的模块
        /// </summary>
        public ReturnCode DelTab(long id)
        {
            // The tab's desk rows are deleted before the tab itself, so no module rows are left on
            // a removed tab.
            return Exec(@"Delete From System_UserDesk Where TabID=@ID And UserID=@UserID
Delete From System_UserDeskTab Where ID=@ID And UserID=@UserID", Param(Changeable(), "@ID", id));
        }

        /// <summary>
        /// 可放到选项卡上的系统模块(当前用户所属角色的桌面模块)：MID、ModuleName，ID 为已在该选项卡上时的记录号
        /// </summary>
        public DataTable UserTabDesk(long tabId)
        {
            // Only modules on one of the current user's roles are offered; D.ID is null when the
            // module is not yet on the tab.
            return GetTable(@"Select M.ID As MID,M.ModuleName,D.ID From System_DeskModule M
Left Join System_UserDesk D On D.ModuleID=M.ID And D.TabID=@TabID And D.UserID=@UserID
Where M.ID In (Select ModuleID From System_RoleDesk Where RoleID In (Select RoleID From System_RoleUser Where UserID=@UserID)) Order By M.OrderID,M.ID",
                Param(UserParam(), "@TabID", tabId));
        }

        /// <summary>
        /// 当前用户自建的模块：ID、ModuleName、ModuleUrl、Height，UserModuleID 为已在该选项卡上时的记录号
        /// </summary>
        public DataTable UserModule(long tabId)
        {
            // UserModuleID is null when the self-built module is not yet on the tab.
            return GetTable(@"Select U.ID,U.ModuleName,U.ModuleUrl,U.Height,D.ID As UserModuleID From System_UserModule U
Left Join System_UserDesk D On D.UserModuleID=U.ID And D.TabID=@TabID And D.UserID=@UserID Where U.UserID=@UserID Order By U.ID",
                Param(UserParam(), "@TabID", tabId));
        }

        /// <summary>
        /// 修改自建模块(键 ModuleName、ModuleUrl、Height)
        /// </summary>
        public ReturnCode EditModule(Hashtable ht, long id)
        {
            ParameterList p = Param(Changeable(), "@ID", id);
            return Exec("Update System_UserModule Set " + FieldSql(ht, p, false) + " Where ID=@ID And UserID=@UserID", p);
        }

        /// <summary>
        /// 新建自建模块(键 ModuleName、ModuleUrl、Height)，返回其编号
        /// </summary>
        public object AddModule(Hashtable ht)
        {
            // The lock check runs first; its list goes unused because the insert takes every value
            // from ht.
            Changeable();
            ht["UserID"] = SystemUsers.UserID;
            ParameterList p = new ParameterList();
            return GetTable("Insert Into System_UserModule" + FieldSql(ht, p, true) + "\nSelect SCOPE_IDENTITY()", p).Rows[0][0];
        }

        /// <summary>
        /// 删除自建模块(并从各选项卡上去掉)
        /// </summary>
        public ReturnCode DelModule(string id)
        {
            // The module is removed from every tab of the user before the module row is deleted.
            return Exec(@"Delete From System_UserDesk Where UserModuleID=@ID And UserID=@UserID
Delete From System_UserModule Where ID=@ID And UserID=@UserID", Param(Changeable(), "@ID", id));
        }

        /// <summary>
        /// 选项卡上的模块改为选中的自建模块 uid 与系统模块 sid(逗号分隔)：去掉未选的，新选的加在左栏末尾
        /// </summary>
        public ReturnCode UserModuleSet(string uid, string sid, long tabId)
        {
            ParameterList p = Param(Changeable(), "@TabID", tabId);
            // Join turns an empty selection into "0", so Not In (0) clears every module of that
            // kind from the tab: sid empty and uid "4" leaves only self-built module 4.
            string u = Join(uid), s = Join(sid);
            StringBuilder sql = new StringBuilder("Delete From System_UserDesk Where TabID=@TabID And UserID=@UserID And ((ModuleID>0 And ModuleID Not In (" + s
                + ")) Or (ModuleID=0 And UserModuleID Not In (" + u + ")))\n");
            // Each selected module is inserted only when it is not already on the tab, in Area 0,
            // expanded, with the next OrderID, so repeated calls add no duplicates.
            foreach (long id in IdList(s))
                sql.Append("If Not Exists(Select 1 From System_UserDesk Where TabID=@TabID And UserID=@UserID And ModuleID=" + id + @")
Insert Into System_UserDesk(UserID,TabID,ModuleID,UserModuleID,Area,Flag,OrderID) Select @UserID,@TabID," + id + @",0,0,1,IsNull(Max(OrderID),0)+1 From System_UserDesk Where TabID=@TabID And UserID=@UserID" + "\n");
            foreach (long id in IdList(u))
                sql.Append("If Not Exists(Select 1 From System_UserDesk Where TabID=@TabID And UserID=@UserID And ModuleID=0 And UserModuleID=" + id + @")
Insert Into System_UserDesk(UserID,TabID,ModuleID,UserModuleID,Area,Flag,OrderID) Select @UserID,@TabID,0," + id + @",0,1,IsNull(Max(OrderID),0)+1 From System_UserDesk Where TabID=@TabID And UserID=@UserID" + "\n");
            // The delete and all inserts run as one batch.
            return Exec(sql.ToString(), p);
        }

        /// <summary>
        /// 保存当前用户选项卡的布局；返回 100
        /// </summary>
        public object SaveUserTabDesk(string xml)
        {
            Changeable();
            // LoadXml throws on malformed XML, before any update runs.
            XmlDocument doc = Load(xml);
            // TabID is converted to a number before it goes into the condition text.
            long tabId = PublicFuction.CNullToInt64(doc.DocumentElement.GetAttribute("TabID"));
            // user is true, so the parameters start from UserParam and @UserID resolves; rows are
            // matched by tab, module and self-built module.
            SaveLayout(doc, "System_UserDesk", " And TabID=" + tabId + " And UserID=@UserID And ModuleID=@ModuleID And UserModuleID=@UserModuleID", true);
            return 100;
        }

        /// <summary>
        /// 保存当前用户第一个选项卡的布局(旧式桌面)；返回 100
        /// </summary>
        public object SaveUser(string xml)
        {
            Changeable();
            // Rows are matched by ModuleID on the first tab; the RoleID and UserModuleID bound for
            // each M go unused by this condition.
            SaveLayout(Load(xml), "System_UserDesk", " And UserID=@UserID And ModuleID=@ModuleID And TabID=" + FirstTab, true);
            return 100;
        }
        #endregion

        #region 角色桌面
        /// <summary>
        /// 角色的桌面模块：Area、RoleID、ModuleID、Flag、ModuleUrl、ModuleName
        /// </summary>
        public DataTable QueryRoleDesk(string roleId)
        {
            // The inner join leaves out role rows whose module no longer exists.
            return GetTable(@"Select D.ID,D.RoleID,D.ModuleID,D.Area,D.Flag,D.OrderID,M.ModuleUrl,M.ModuleName,M.Height
From System_RoleDesk D Inner Join System_DeskModule M On M.ID=D.ModuleID Where D.RoleID=@RoleID Order By D.Area,D.OrderID,D.ID", Param(new ParameterList(), "@RoleID", roleId));
        }

        /// <summary>
        /// 保存角色桌面的布局(各 M 的 RoleID)；返回 100
        /// </summary>
        public object Save(string xml)
        {
            // user is false, so there is no @UserID; each M carries its own RoleID, so one call
            // may save layouts of several roles.
            SaveLayout(Load(xml), "System_RoleDesk", " And RoleID=@RoleID And ModuleID=@ModuleID", false);
            return 100;
        }

        /// <summary>
        /// 角色桌面的栏式
        /// </summary>
        public ReturnCode SetShowMode(int showMode, long roleId)
        {
            ParameterList p = Param(new ParameterList(), "@RoleID", roleId);
            p.addParameter("@ShowMode", SqlDbType.Int, 0, showMode);
            // DeskInit copies the role's ShowMode to a user's first tab, so this affects desks set
            // up after the change.
            return Exec("Update System_Roles Set ShowMode=@ShowMode Where RoleID=@RoleID", p);
        }

        /// <summary>
        /// 全部系统模块(MID、ModuleName)，ID 为角色已有时的记录号；角色的在前并按其顺序
        /// </summary>
        public DataTable QueryRoleDeskAdmin(string roleId)
        {
            // The role's modules come first in the role's OrderID, then the rest in module order.
            return GetTable(@"Select M.ID As MID,M.ModuleName,D.ID From System_DeskModule M Left Join System_RoleDesk D On D.ModuleID=M.ID And D.RoleID=@RoleID
Order By Case When D.ID Is Null Then 1 Else 0 End,D.OrderID,M.OrderID,M.ID", Param(new ParameterList(), "@RoleID", roleId));
        }

        /// <summary>
        /// 角色桌面加入(flag 为 1，或改变顺序)或去掉(flag 为 0)模块；返回 100
        /// </summary>
        public object add(string roleId, string moduleId, string flag, string orderId)
        {
            ParameterList p = Param(Param(Param(new ParameterList(), "@RoleID", roleId), "@ModuleID", moduleId), "@OrderID", orderId);
            // flag "0" deletes; any other value upserts: an existing row keeps its Area and Flag
            // and gets the new OrderID, and a new row starts in Area 0, expanded.
            Exec(flag == "0" ? "Delete From System_RoleDesk Where RoleID=@RoleID And ModuleID=@ModuleID"
                : @"If Exists(Select 1 From System_RoleDesk Where RoleID=@RoleID And ModuleID=@ModuleID)
Update System_RoleDesk Set OrderID=@OrderID Where RoleID=@RoleID And ModuleID=@ModuleID
Else Insert Into System_RoleDesk(RoleID,ModuleID,Area,Flag,OrderID) Values(@RoleID,@ModuleID,0,1,@OrderID)", p);
            return 100;
        }

        /// <summary>
        /// 全部系统模块(mid 大于 0 时只取该模块)，ID 为已在当前用户第一个选项卡上时的记录号
        /// </summary>
        public DataTable QueryUserDeskChoice(string mid)
        {
            // An @MID of 0 or less returns every module; FirstTab reads @UserID from UserParam.
            return GetTable(@"Select M.ID As MID,M.ModuleName,D.ID From System_DeskModule M
Left Join System_UserDesk D On D.ModuleID=M.ID And D.UserID=@UserID And D.TabID=" + FirstTab + @"
Where @MID<=0 Or M.ID=@MID Order By Case When D.ID Is Null Then 1 Else 0 End,D.OrderID,M.OrderID,M.ID", Param(UserParam(), "@MID", mid));
        }

        /// <summary>
        /// 用户第一个选项卡加入(flag 为 1，或改变顺序)或去掉(flag 为 0)系统模块
        /// </summary>
        public bool UserDeskadd(string userId, string moduleId, string flag, string orderId)
        {
            ParameterList p = Param(Param(Param(new ParameterList(), "@UserID", userId), "@ModuleID", moduleId), "@OrderID", orderId);
            // Success is a positive Code from DataSource.Execute; the insert selects the first
            // tab's ID, so nothing is inserted for a user with no tab.
            return DataSource.Execute(flag == "0" ? "Delete From System_UserDesk Where UserID=@UserID And ModuleID=@ModuleID And TabID=" + FirstTab
                : @"If Exists(Select 1 From System_UserDesk Where UserID=@UserID And ModuleID=@ModuleID And TabID=" + FirstTab + @")
Update System_UserDesk Set OrderID=@OrderID Where UserID=@UserID And ModuleID=@ModuleID And TabID=" + FirstTab + @"
Else Insert Into System_UserDesk(UserID,TabID,ModuleID,UserModuleID,Area,Flag,OrderID) Select @UserID,ID,@ModuleID,0,0,1,@OrderID From System_UserDeskTab
Where ID=" + FirstTab, p).Code > 0;
        }
        #endregion

        private static XmlDocument Load(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // LoadXml throws XmlException on malformed input, which reaches the caller.
            doc.LoadXml(xml);
            return doc;
        }

        /// <summary>
        /// 按布局中的各 M 修改表中对应模块的 Area、OrderID、Flag(条件中的 @RoleID、@ModuleID、@UserModuleID 取自 M)
        /// </summary>
        private static void SaveLayout(XmlDocument doc, string table, string condition, bool user)
        {
            StringBuilder sql = new StringBuilder();
            // For user desks the list starts from UserParam so @UserID is shared by every update;
            // for role desks it starts empty.
            ParameterList p = user ? UserParam() : new ParameterList();
            int i = 0;
            foreach (XmlElement m in doc.DocumentElement.GetElementsByTagName("M"))
            {
                // Each M gets parameter names with its index, so all updates fit in one batch: for
                // the second M, @ModuleID becomes @M1, while @UserID is shared and unchanged.
                string c = condition.Replace("@RoleID", "@R" + i).Replace("@ModuleID", "@M" + i).Replace("@UserModuleID", "@U" + i);
                Param(p, "@R" + i, m.GetAttribute("RoleID"));
                Param(p, "@M" + i, m.GetAttribute("ModuleID"));
                Param(p, "@U" + i, m.GetAttribute("UserModuleID"));
                Param(p, "@A" + i, m.GetAttribute("Area"));
                Param(p, "@O" + i, m.GetAttribute("OrderID"));
                // GetAttribute returns an empty string for a missing attribute, so a missing Flag
                // means expanded (1).
                Param(p, "@F" + i, m.GetAttribute("Flag") == "" ? "1" : m.GetAttribute("Flag"));
                // Only Area, OrderID and Flag change; an M that matches no row changes nothing, so
                // a layout never creates rows.
                sql.Append("Update " + table + " Set Area=@A" + i + ",OrderID=@O" + i + ",Flag=@F" + i + " Where 1=1" + c + "\n");
                i++;
            }
            // With no M elements nothing runs.
            if (i > 0)
                Exec(sql.ToString(), p);
        }

        private static string Join(string ids)
        {
            // IdString's result is used unless it is empty, in which case "0" stands for an empty
            // selection in the IN clauses.
            string s = IdString(ids);
            return s.Length == 0 ? "0" : s;
        }
    }
}
