using System.Data;
using COSystemLib.Ado;

namespace COSystemLib.Base
{
    /// <summary>
    /// 当前用户的角色对页面控件(System_PageControl 的 PageID 与 ControlName)的权限
    /// </summary>
    public partial class SystemPageControlRoleRights
    {
        private bool read;

        public SystemPageControlRoleRights(string pageId, string controlName)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            p.addParameter("@PageID", SqlDbType.VarChar, 50, pageId);
            p.addParameter("@ControlName", SqlDbType.VarChar, 100, controlName);
            DataTable dt = BusinessBase.GetTable(@"Select IsNull(Max(R.ReadRight),0) From System_PageControlRoleRights R
Inner Join System_PageControl C On C.ID=R.PageControlID
Inner Join System_RoleUser U On U.RoleID=R.RoleID
Where U.UserID=@UserID And C.PageID=@PageID And C.ControlName=@ControlName", p);
            read = dt.Rows.Count > 0 && PublicFuction.CNullToInt(dt.Rows[0][0]) == 1;
        }

        public bool Read
        {
            get { return read; }
        }
    }
}
