/*
 * Reads the current user's menus once per session and caches them in a static table keyed by
 * session ID. Later lookups for each parent level filter that cached table. New sessions drop any
 * cached entry, and the home page and online-record delete go to the database on every call.
 */
using System.Collections;
using System.Data;
using System.Web;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.MainUI
{
    /// <summary>
    /// 主界面：当前用户的菜单与在线信息
    /// </summary>
    public class MainUIUtil
    {
        /// <summary>
        /// 每个会话的菜单(按登录时的角色权限读取)
        /// </summary>
        private static Hashtable SessionMenus = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// 新会话登录：丢弃该会话以前的菜单，下次读取时按当前权限重新取
        /// </summary>
        public static void Session_Start(string SessionID)
        {
            // A reused session ID would otherwise keep the menus read under an earlier login.
            SessionMenus.Remove(SessionID);
        }

        /// <summary>
        /// 当前用户有浏览权限的菜单中，上级为FatherMenuID(空为顶级)的菜单
        /// </summary>
        public DataTable getMenuByUser(string FatherMenuID)
        {
            // Each call filters the cached full set, so building the whole menu tree costs one
            // query per session.
            DataTable menus = UserMenus();
            // Clone copies only the columns, so the result holds just the rows imported below.
            DataTable dt = menus.Clone();
            // Single quotes are doubled for the DataTable.Select expression. A null parent is
            // treated as "", which matches top-level rows because the query turns a null
            // FatherMenuID into ''. Children sort by OrderID, then MenuID.
            foreach (DataRow dr in menus.Select("FatherMenuID = '" + (FatherMenuID ?? "").Replace("'", "''") + "'", "OrderID,MenuID"))
                dt.ImportRow(dr);
            return dt;
        }

        private DataTable UserMenus()
        {
            HttpContext context = HttpContext.Current;
            // The first call in a session finds no entry and queries; after that the stored table
            // is reused until Session_Start removes it.
            DataTable dt = SessionMenus[context.Session.SessionID] as DataTable;
            if (dt == null)
            {
                ParameterList param = new ParameterList();
                param.addParameter("@UserID", SqlDbType.BigInt, 0, context.Session["UserID"]);
                dt = new DataTable();
                // A menu is included when any of the user's roles has '1' as the first character
                // of MenuRight. Exists returns each menu once, even when several roles grant it.
                DataSource.Query(@"Select M.MenuID,M.MenuName,isnull(M.FatherMenuID,'') As FatherMenuID,M.URL,M.Layer,M.IsLeaf,M.OrderID From System_Menu M
Where Exists(Select 1 From System_RoleRight R Inner Join System_RoleUser U On U.RoleID=R.RoleID
Where U.UserID=@UserID And R.MenuID=M.MenuID And substring(R.MenuRight,1,1)='1')", param, dt);
                SessionMenus[context.Session.SessionID] = dt;
            }
            return dt;
        }

        /// <summary>
        /// 当前用户的首页：第一个角色的首页(HomePage)对应系统参数 100 的地址(Remark)，没有时为空
        /// </summary>
        public string getHomePage()
        {
            ParameterList param = new ParameterList();
            param.addParameter("@UserID", SqlDbType.BigInt, 0, HttpContext.Current.Session["UserID"]);
            DataTable dt = new DataTable();
            DataSource.Query(@"Select Top 1 P.Remark From System_RoleUser U Inner Join System_Roles R On R.RoleID=U.RoleID
Inner Join System_ParamValue P On P.ParamTypeID=100 And P.ParamValue=R.HomePage Where U.UserID=@UserID Order By R.RoleID", param, dt);
            // Only the lowest RoleID among the user's roles is used, and a role whose HomePage has
            // no matching value under parameter type 100 produces no row.
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][0]) : string.Empty;
        }

        /// <summary>
        /// 删除用户的在线信息
        /// </summary>
        public void DeleteOnLineInfo(string UserID)
        {
            ParameterList param = new ParameterList();
            param.addParameter("@UserID", SqlDbType.BigInt, 0, UserID);
            DataSource.Execute("Delete From System_Online Where UserID=@UserID", param);
        }
    }
}
