/*
 * Works out the current user's five menu rights from the session and sends users without read
 * right to NoPower.aspx, unless the object is built through AuthorizationNoMsg. Rights for several
 * menus are combined position by position, and the flag properties only read the resulting string.
 */
using System.Web;
using COSystemLib.Ado;

namespace COSystemLib.Base
{
    /// <summary>
    /// 当前用户对菜单的权限(读/改/增/删/印)；没有浏览权限时转到无权限页面
    /// </summary>
    public class Authorization
    {
        /// <summary>
        /// One character per right, in the order read, modify, add, delete, print; it stays all
        /// zeros when the session has no user, so Read is false and the redirect follows.
        /// </summary>
        private string right = "00000";

        /// <summary>
        /// menuId 为一个菜单编号，或 '101000','106000' 形式的多个菜单(权限取并集)
        /// </summary>
        public Authorization(string menuId) : this(menuId, true)
        {
        }

        protected Authorization(string menuId, bool redirect)
        {
            HttpContext context = HttpContext.Current;
            object userId = context != null && context.Session != null ? context.Session["UserID"] : null;
            if (userId != null)
            {
                char[] r = right.ToCharArray();
                foreach (string id in (menuId ?? "").Split(','))
                {
                    string menuRight = SystemUserPermission.GetMenuRight(PublicFuction.CNullToInt64(userId), id.Trim().Trim('\''));
                    // Rights are OR-ed per position: "10000" and "11000" give "11000". Characters
                    // beyond the fifth are ignored.
                    for (int i = 0; i < r.Length && i < menuRight.Length; i++)
                        if (menuRight[i] == '1') r[i] = '1';
                }
                right = new string(r);
            }
            // An application path of "/" would give "//NoPower.aspx", so it is dropped; "/app"
            // yields "/app/NoPower.aspx".
            if (redirect && !Read && context != null)
                context.Response.Redirect((context.Request.ApplicationPath == "/" ? "" : context.Request.ApplicationPath) + "/NoPower.aspx");
        }

        public bool Read { get { return right[0] == '1'; } }
        public bool Modify { get { return right[1] == '1'; } }
        public bool Add { get { return right[2] == '1'; } }
        public bool Delete { get { return right[3] == '1'; } }
        public bool Print { get { return right[4] == '1'; } }
    }

    /// <summary>
    /// 当前用户对菜单的权限，没有权限时不提示也不转向
    /// </summary>
    public class AuthorizationNoMsg : Authorization
    {
        public AuthorizationNoMsg(string menuId) : base(menuId, false)
        {
        }
    }
}
