/*
 * Decides whether the signed-in user may read or modify one registered page control, combining all
 * of the user's roles. Both rights start true and change only when the page/control pair exists.
 */
using System.Data;
using System.Web;

namespace COSystemLib.Base
{
    /// <summary>
    /// 当前用户对页面功能控件(System_PageControl 的 PageID 与 ControlName)的浏览/设置权限，取其各角色之和；
    /// 未登记为功能控件的不受限
    /// </summary>
    public class SystemPageControlRoleRights
    {
        private bool read = true;
        private bool modify = true;

        public SystemPageControlRoleRights(string pageId, string controlName)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@PageID", SqlDbType.VarChar, 0, pageId);
            p.addParameter("@ControlName", SqlDbType.VarChar, 0, controlName);
            DataTable ctrl = BusinessBase.GetTable("Select ID From System_PageControl Where PageID=@PageID And ControlName=@ControlName", p);
            if (ctrl.Rows.Count == 0)
                return;
            HttpContext context = HttpContext.Current;
            // The same parameter list is reused, so the second query still sees @PageID and
            // @ControlName. The user id is read from session even when there is no context or
            // session.
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(context != null && context.Session != null ? context.Session["UserID"] : null));
            // An aggregate without Group By always returns one row, so Rows[0] exists. Max means
            // any role granting 1 grants the right, and a user with no matching role gets 0 for
            // both.
            DataTable dt = BusinessBase.GetTable(@"Select IsNull(Max(R.ReadRight),0) As ReadRight,IsNull(Max(R.ModifyRight),0) As ModifyRight
From System_PageControlRoleRights R Inner Join System_PageControl C On C.ID=R.PageControlID
Inner Join System_RoleUser U On U.RoleID=R.RoleID
Where C.PageID=@PageID And C.ControlName=@ControlName And U.UserID=@UserID", p);
            read = PublicFuction.CNullToInt(dt.Rows[0]["ReadRight"]) == 1;
            modify = PublicFuction.CNullToInt(dt.Rows[0]["ModifyRight"]) == 1;
        }

        public bool Read { get { return read; } }
        public bool Modify { get { return modify; } }
    }
}
