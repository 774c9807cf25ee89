/*
 * Reads the menu rights that a single role grants from System_RoleRight, sorted by menu.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 角色的菜单权限(System_RoleRight)
    /// </summary>
    public class SystemRoleRight : BusinessBase
    {
        public SystemRoleRight()
            : base("System_RoleRight", "ID", "ID")
        {
        }

        /// <summary>
        /// 角色的菜单权限(MenuID, MenuRight, ViewRight)
        /// </summary>
        public DataTable findByRoleID(string roleId)
        {
            ParameterList p = new ParameterList();
            // roleId is passed as a string and bound as a BigInt parameter with size 0, as all
            // BigInt parameters in these classes are.
            p.addParameter("@RoleID", SqlDbType.BigInt, 0, roleId);
            return GetTable("Select ID,RoleID,MenuID,MenuRight,ViewRight From System_RoleRight Where RoleID=@RoleID Order By MenuID", p);
        }
    }
}
