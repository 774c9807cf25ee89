namespace COSystemLib.Base
{
    /// <summary>
    /// 页面中受角色控制的列(如“薪资等级”)的权限
    /// </summary>
    public partial class SystemPageControlRoleRights
    {
        protected string PageID;
        protected string ControlName;

        public SystemPageControlRoleRights(string pageId, string controlName)
        {
            PageID = pageId;
            ControlName = controlName;
        }
    }
}
