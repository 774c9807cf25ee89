using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 角色(System_Roles)
    /// </summary>
    public class SystemRoles : BusinessBase
    {
        public SystemRoles()
            : base("System_Roles", "ID", "RoleID")
        {
        }
    }
}
