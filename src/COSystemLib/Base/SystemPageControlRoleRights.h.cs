using System.Data;

namespace COSystemLib.Base
{
    /// <summary>
    /// 当前用户的角色对页面控件(System_PageControl 的 PageID 与 ControlName)的浏览权限
    /// </summary>
    public partial class SystemPageControlRoleRights
    {
        private bool read;

        public SystemPageControlRoleRights(string pageId, string controlName)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@PageID", SqlDbType.VarChar, 50, pageId);
            p.addParameter("@ControlName", SqlDbType.VarChar, 100, controlName);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Ado.SystemUsers.UserID);
            read = BusinessBase.GetTable(@"Select 1 From System_PageControl A Inner Join System_PageControlRoleRights B On B.PageControlID=A.ID
Inner Join System_RoleUser R On R.RoleID=B.RoleID Where A.PageID=@PageID And A.ControlName=@ControlName And R.UserID=@UserID And B.ReadRight=1", p).Rows.Count > 0;
        }

        public bool Read
        {
            get { return read; }
        }
    }
}
