using System.Collections;
using System.Data;
using System.Text;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 用户权限：皮肤，以及按角色合并后的菜单权限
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
            ReturnCode rc = DataSource.Execute("Update System_Users Set Skin=@Skin Where UserID=@UserID", p);
            if (rc.Code < 0)
                throw new System.Exception(rc.Summary);
        }

        /// <summary>
        /// 读取用户所属各角色的菜单权限并合并，登录时调用
        /// </summary>
        public void SetUserRight(long userId)
        {
            userRights[userId] = LoadUserRight(userId);
        }

        /// <summary>
        /// 用户的菜单权限(MenuID, MenuRight, ViewRight)，未读取时先读取
        /// </summary>
        public static DataTable GetUserRight(long userId)
        {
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
            DataRow[] rows = GetUserRight(userId).Select("MenuID='" + (menuId ?? string.Empty).Replace("'", "''") + "'");
            return rows.Length > 0 ? rows[0]["MenuRight"].ToString() : "00000";
        }

        private static DataTable LoadUserRight(long userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            DataTable src = new DataTable();
            ReturnCode rc = DataSource.Query(@"Select R.MenuID,R.MenuRight,R.ViewRight From System_RoleRight R
Inner Join System_RoleUser U On U.RoleID=R.RoleID Where U.UserID=@UserID", p, src);
            if (rc.Code < 0)
                throw new System.Exception(rc.Summary);

            DataTable dt = new DataTable("UserRight");
            dt.Columns.Add("MenuID", typeof(string));
            dt.Columns.Add("MenuRight", typeof(string));
            dt.Columns.Add("ViewRight", typeof(int));
            dt.PrimaryKey = new DataColumn[] { dt.Columns["MenuID"] };
            foreach (DataRow r in src.Rows)
            {
                string menuId = PublicFuction.CNullToStr(r["MenuID"]);
                string right = PublicFuction.CNullToStr(r["MenuRight"]).PadRight(5, '0');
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
                d["ViewRight"] = System.Math.Min((int)d["ViewRight"], view);
            }
            return dt;
        }
    }
}
