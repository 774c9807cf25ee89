/*
 * Answers one permission question with a single query: the control is granted when any role the
 * user holds has an IsRight=1 row for it, however many roles that is.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib
{
    /// <summary>
    /// 页面控件权限：用户的角色对受控控件(UI_Control)有权限(UI_ControlRoleRights.IsRight 1)
    /// </summary>
    public class SystemUtil
    {
        public bool IsGranted(string userId, string controlId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(userId));
            p.addParameter("@ControlID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(controlId));
            return BusinessBase.GetTable(@"Select 1 From UI_ControlRoleRights Where ControlID=@ControlID And IsRight=1
And RoleID In (Select RoleID From System_RoleUser Where UserID=@UserID)", p).Rows.Count > 0;
        }
    }
}
