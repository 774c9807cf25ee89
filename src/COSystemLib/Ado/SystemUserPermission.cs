/*
 * Caches each user's menu rights merged across all of that user's roles, and maintains the
 * comma-separated department ranges stored in System_Users. LoadUserRight reads every role row and
 * merges them by MenuID. SetUserRight refreshes the shared static cache, GetUserRight fills it on
 * first use, and GetMenuRight reads from it. Every department-range change goes through
 * ChangePower, which lets a delegate edit each parsed id list in place and writes back only the
 * lists the delegate reports as changed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 用户权限：皮肤，按角色合并后的菜单权限，以及人员的部门权限范围(System_Users 的 DepartmentsID 可查看、
    /// ManageDepartmentsID 管理、DocDepartmentsID 发文部门，均为逗号分隔的部门编号，空为不限)
    /// </summary>
    public partial class SystemUserPermission
    {
        /// <summary>
        /// 用户ID -> 菜单权限表(MenuID, MenuRight, ViewRight)
        /// </summary>
        private static Hashtable userRights = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// 保存用户的皮肤
        /// </summary>
        public void SetSkin(string skin, long userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Skin", SqlDbType.VarChar, 50, skin);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            BusinessBase.Exec("Update System_Users Set Skin=@Skin Where UserID=@UserID", p);
        }

        /// <summary>
        /// 读取用户所属各角色的菜单权限并合并，登录时调用
        /// </summary>
        public void SetUserRight(long userId)
        {
            // Overwrites any cached table, so calling this at login picks up role changes made
            // since the last load.
            userRights[userId] = LoadUserRight(userId);
        }

        /// <summary>
        /// 用户的菜单权限(MenuID, MenuRight, ViewRight)，未读取时先读取
        /// </summary>
        public static DataTable GetUserRight(long userId)
        {
            // A missing entry is loaded and stored, and later calls reuse it until SetUserRight
            // replaces it.
            DataTable dt = userRights[userId] as DataTable;
            if (dt == null)
            {
                dt = LoadUserRight(userId);
                userRights[userId] = dt;
            }
            return dt;
        }

        /// <summary>
        /// 用户对菜单的权限串(读/改/增/删/印，如 "11111")，无权限为 "00000"
        /// </summary>
        public static string GetMenuRight(long userId, string menuId)
        {
            // Single quotes are doubled for the DataTable.Select filter, and a null menuId matches
            // MenuID ''.
            DataRow[] rows = GetUserRight(userId).Select("MenuID='" + (menuId ?? string.Empty).Replace("'", "''") + "'");
            // Because MenuID is the primary key, at most one row matches.
            return rows.Length > 0 ? rows[0]["MenuRight"].ToString() : "00000";
        }

        private static DataTable LoadUserRight(long userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // Returns one row per role-menu pair, so a user in several roles can get the same
            // MenuID more than once.
            DataTable src = BusinessBase.GetTable(@"Select R.MenuID,R.MenuRight,R.ViewRight From System_RoleRight R
Inner Join System_RoleUser U On U.RoleID=R.RoleID Where U.UserID=@UserID", p);

            DataTable dt = new DataTable("UserRight");
            dt.Columns.Add("MenuID", typeof(string));
            dt.Columns.Add("MenuRight", typeof(string));
            dt.Columns.Add("ViewRight", typeof(int));
            // The key lets Rows.Find locate an earlier row for the same menu.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["MenuID"] };
            foreach (DataRow r in src.Rows)
            {
                string menuId = PublicFuction.CNullToStr(r["MenuID"]);
                // Short right strings are padded with zeros to five characters, e.g. "11" becomes
                // "11000".
                string right = PublicFuction.CNullToStr(r["MenuRight"]).PadRight(5, '0');
                // A null ViewRight is treated as 0.
                int view = r["ViewRight"] is System.DBNull ? 0 : PublicFuction.CNullToInt(r["ViewRight"]);
                DataRow d = dt.Rows.Find(menuId);
                if (d == null)
                {
                    dt.Rows.Add(menuId, right, view);
                    continue;
                }
                // 多个角色：权限取并集，查看范围取最大(0 全部 < 1 本部门 < 2 本人)
                string old = d["MenuRight"].ToString();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < right.Length; i++)
                    sb.Append(right[i] == '1' || (i < old.Length && old[i] == '1') ? '1' : '0');
                d["MenuRight"] = sb.ToString();
                // Of the two view values the smaller is kept, e.g. 2 and 0 give 0.
                d["ViewRight"] = System.Math.Min((int)d["ViewRight"], view);
            }
            return dt;
        }

        #region 部门权限范围
        /// <summary>
        /// The three range columns that department add, renumber and delete all rewrite together.
        /// </summary>
        private static readonly string[] PowerColumns = { "DepartmentsID", "ManageDepartmentsID", "DocDepartmentsID" };

        /// <summary>
        /// 权限范围的字段：Show 可查看，Doc 发文，其他为管理
        /// </summary>
        private static string PowerColumn(string flag)
        {
            // Any other flag, null included, selects the manage column.
            switch (flag)
            {
                case "Show": return "DepartmentsID";
                case "Doc": return "DocDepartmentsID";
                default: return "ManageDepartmentsID";
            }
        }

        private static List<long> ParseIds(string list)
        {
            List<long> ids = new List<long>();
            foreach (string s in (list ?? "").Split(','))
            {
                long id;
                // Quotes and spaces are stripped, non-numbers are dropped and duplicates are kept
                // once: "'3', 4,3,x" gives [3,4].
                if (long.TryParse(s.Trim().Trim('\''), out id) && !ids.Contains(id))
                    ids.Add(id);
            }
            return ids;
        }

        private static string JoinIds(List<long> ids)
        {
            // The output has no spaces or quotes, e.g. [3,4] gives "3,4".
            return string.Join(",", ids.ConvertAll(x => x.ToString()).ToArray());
        }

        /// <summary>
        /// 对每个人员的各权限范围字段做 change(原部门列表)，有变化的写回
        /// </summary>
        private static int ChangePower(string[] columns, string userWhere, ParameterList p, System.Func<List<long>, bool> change)
        {
            // userWhere is appended as SQL after Where 1=1 and must start with And; p may be null
            // when no parameters are needed.
            DataTable dt = BusinessBase.GetTable("Select UserID," + string.Join(",", columns) + " From System_Users Where 1=1 " + userWhere, p);
            int changed = 0;
            foreach (DataRow r in dt.Rows)
                foreach (string column in columns)
                {
                    List<long> ids = ParseIds(PublicFuction.CNullToStr(r[column]));
                    // change edits the parsed list in place and returns true only when it altered
                    // it, so unchanged columns are not written.
                    if (!change(ids))
                        continue;
                    ParameterList u = new ParameterList();
                    u.addParameter("@List", SqlDbType.VarChar, 4000, JoinIds(ids));
                    u.addParameter("@UserID", SqlDbType.BigInt, 0, r["UserID"]);
                    // The column name comes only from PowerColumns or PowerColumn, never from the
                    // caller, and each changed column gets its own Update.
                    BusinessBase.Exec("Update System_Users Set " + column + "=@List Where UserID=@UserID", u);
                    // This counts columns written, which equals users changed when only one column
                    // is passed.
                    changed++;
                }
            return changed;
        }

        /// <summary>
        /// 新部门继承上级部门的权限范围：范围中有上级部门的人员加入新部门
        /// </summary>
        public void addPower(string departmentID, string departmentName)
        {
            long id = PublicFuction.CNullToInt64(departmentID);
            // The new department must already exist, because its parent is read from its stored
            // row.
            DataTable dt = new SystemDepartment().findDepName(departmentID);
            if (id <= 0 || dt.Rows.Count == 0)
                return;
            long father = PublicFuction.CNullToInt64(dt.Rows[0]["FatherDepartmentID"]);
            if (father == 0)
                return;
            ChangePower(PowerColumns, "", null, ids =>
            {
                // Example: with parent 5 and new department 12, the list "5,8" becomes "5,8,12". A
                // list without 5, or one already holding 12, is left alone.
                if (!ids.Contains(father) || ids.Contains(id))
                    return false;
                ids.Add(id);
                return true;
            });
        }

        /// <summary>
        /// 部门(记录 ID)的编号改为 departmentID 时，权限范围中的编号随之改变
        /// </summary>
        public void UpdatePower(string departmentID, string departmentName, string ID)
        {
            long id = PublicFuction.CNullToInt64(departmentID);
            DataTable dt = new DataTable();
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, ID);
            // The old number is read from the stored record, so this must run before the
            // department row is saved. If it runs afterwards, old equals id and nothing changes.
            DataSource.Query("Select DepartmentID From System_Department Where ID=@ID", p, dt);
            if (id <= 0 || dt.Rows.Count == 0)
                return;
            long old = PublicFuction.CNullToInt64(dt.Rows[0]["DepartmentID"]);
            if (old == id)
                return;
            ChangePower(PowerColumns, "", null, ids =>
            {
                int i = ids.IndexOf(old);
                if (i < 0)
                    return false;
                // The number keeps its place in the list: "3,7" with 7 renumbered to 9 becomes
                // "3,9".
                ids[i] = id;
                return true;
            });
        }

        /// <summary>
        /// 删除部门(记录 ID)时从各人员的权限范围中去掉它及其下级部门
        /// </summary>
        public void DelPower(string ID)
        {
            // The department and every department below it are removed in one pass.
            List<long> gone = SystemDepartment.SelfAndBelow(PublicFuction.CNullToInt64(ID));
            if (gone.Count == 0)
                return;
            // RemoveAll returns how many ids it removed, so only lists that lost at least one are
            // written.
            ChangePower(PowerColumns, "", null, ids => ids.RemoveAll(x => gone.Contains(x)) > 0);
        }

        /// <summary>
        /// 权限范围(Flag 为 Show/Doc/Manage)含该部门的人员：UserID、UserName、Account、AncestorName(所在部门)；condition 别名 A
        /// </summary>
        public DataTable QueryUser(string condition, string departmentID, string flag)
        {
            ParameterList p = new ParameterList();
            // The id is bound as the text of its Int64 value, so the Like pattern compares plain
            // digits.
            p.addParameter("@DepartmentID", SqlDbType.VarChar, 20, PublicFuction.CNullToInt64(departmentID).ToString());
            DataTable dt = new DataTable();
            // Commas are wrapped around the space-stripped list, so 12 matches "3, 12" but not
            // "112". An empty range column never matches.
            ReturnCode rc = DataSource.Query(@"Select A.UserID,A.UserName,A.Account,D.AncestorName From System_Users A
Left Join System_Department D On A.DepartmentID=D.DepartmentID
Where ','+Replace(IsNull(A." + PowerColumn(flag) + @",''),' ','')+',' Like '%,'+@DepartmentID+',%' " + condition + @"
Order By D.AncestorName,A.UserName", p, dt);
            // Failures are raised as exceptions rather than returned.
            if (rc.Code < 0)
                throw new System.Exception(rc.Summary);
            return dt;
        }

        /// <summary>
        /// 把部门(@DepartmentID)加入人员(@UserIDs，逗号分隔)的权限范围(@Flag)；结果一行一列：变动的人数
        /// </summary>
        public DataTable SetUserPower(Hashtable ht)
        {
            long id = PublicFuction.CNullToInt64(ht["@DepartmentID"]);
            // A department id of zero or less yields -1 without touching the database.
            int n = id <= 0 ? -1 : ChangeUsers(ht, ids =>
            {
                if (ids.Contains(id))
                    return false;
                ids.Add(id);
                return true;
            });
            return Result(n);
        }

        /// <summary>
        /// 从人员(@UserIDs)的权限范围(@Flag)中去掉部门(@DepartmentID)；结果一行一列：变动的人数
        /// </summary>
        public DataTable DelUserPower(Hashtable ht)
        {
            long id = PublicFuction.CNullToInt64(ht["@DepartmentID"]);
            // List.Remove returns true when the id was present, which decides whether that user's
            // list is written.
            return Result(id <= 0 ? -1 : ChangeUsers(ht, ids => ids.Remove(id)));
        }

        private static int ChangeUsers(Hashtable ht, System.Func<List<long>, bool> change)
        {
            // User ids are parsed back to numbers before going into the IN list; when there are
            // none the count is 0.
            List<long> users = ParseIds(PublicFuction.CNullToStr(ht["@UserIDs"]));
            if (users.Count == 0)
                return 0;
            return ChangePower(new string[] { PowerColumn(PublicFuction.CNullToStr(ht["@Flag"])) }, " And UserID IN(" + JoinIds(users) + ")", null, change);
        }

        private static DataTable Result(int n)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Result", typeof(string));
            // The count is stored as text in a single Result column.
            dt.Rows.Add(n.ToString());
            return dt;
        }

        /// <summary>
        /// 人员的发文部门范围，如 "1,5"；空串为不限
        /// </summary>
        public string getDocDepartmentsID(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            DataTable dt = new DataTable();
            DataSource.Query("Select DocDepartmentsID From System_Users Where UserID=@UserID", p, dt);
            // The stored list is normalized, so "3, 5,3" returns "3,5"; a missing user gives an
            // empty string.
            return dt.Rows.Count > 0 ? JoinIds(ParseIds(PublicFuction.CNullToStr(dt.Rows[0][0]))) : string.Empty;
        }
        #endregion
    }
}
