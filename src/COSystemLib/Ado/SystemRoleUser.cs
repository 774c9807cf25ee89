/*
 * Reads and replaces two kinds of user-role link: the roles a user holds (System_RoleUser) and the
 * roles a user may manage (System_UserPowerRole). The queries join System_Users or System_Roles to
 * get names. Both replace operations pass their table and column to the shared ReplaceUserIds, so
 * one call swaps the whole set for the given comma-separated role ids.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 用户的角色(System_RoleUser)，以及用户可管理的角色(System_UserPowerRole)
    /// </summary>
    public class SystemRoleUser : BusinessBase
    {
        public SystemRoleUser()
            : base("System_RoleUser", "ID", "ID")
        {
        }

        /// <summary>
        /// 角色下的用户
        /// </summary>
        public DataTable findByRId(string roleId)
        {
            // The inner join drops links whose user no longer exists in System_Users, and Role
            // builds the shared @RoleID parameter.
            return GetTable(@"Select A.ID,A.RoleID,A.UserID,B.UserName From System_RoleUser A
Inner Join System_Users B On B.UserID=A.UserID Where A.RoleID=@RoleID", Role(roleId));
        }

        /// <summary>
        /// 角色下的用户作为当前数据(UserID, userName)
        /// </summary>
        public ReturnCode findByRole(string roleId)
        {
            // Unlike findByRId, this loads the rows through Fill instead of returning a table,
            // ordered by the user's OrderID and then UserID.
            return Fill(@"Select A.UserID,B.UserName As userName From System_RoleUser A
Inner Join System_Users B On B.UserID=A.UserID Where A.RoleID=@RoleID Order By B.OrderID,B.UserID", Role(roleId));
        }

        /// <summary>
        /// 用户的角色，DepartmentRoleName 为"部门全称->角色名"
        /// </summary>
        public DataTable queryRole2(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // The left join keeps roles that have no department. When AncestorName is null or
            // empty the prefix is dropped, so a role Clerk under ancestor name A gives "A->Clerk",
            // and without one just "Clerk".
            return GetTable(@"Select A.RoleID,B.RoleName,
Case When IsNull(C.AncestorName,'')='' Then '' Else C.AncestorName+'->' End+B.RoleName As DepartmentRoleName
From System_RoleUser A Inner Join System_Roles B On B.RoleID=A.RoleID
Left Join System_Department C On C.DepartmentID=B.DepartmentID Where A.UserID=@UserID Order By B.OrderID,A.RoleID", p);
        }

        /// <summary>
        /// 设置用户的角色(替换原有角色)
        /// </summary>
        public ReturnCode addPowerRole(long userId, string roleIds)
        {
            return ReplaceUserIds("System_RoleUser", "RoleID", userId, roleIds);
        }

        /// <summary>
        /// 用户可管理的角色
        /// </summary>
        public DataTable Query(long userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            return GetTable(@"Select A.RoleID,B.RoleName From System_UserPowerRole A
Inner Join System_Roles B On B.RoleID=A.RoleID Where A.UserID=@UserID Order By B.OrderID,A.RoleID", p);
        }

        /// <summary>
        /// 设置用户可管理的角色(替换原有角色)
        /// </summary>
        public ReturnCode Add(long userId, string roleIds)
        {
            return ReplaceUserIds("System_UserPowerRole", "RoleID", userId, roleIds);
        }

        private static ParameterList Role(string roleId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@RoleID", SqlDbType.BigInt, 0, roleId);
            return p;
        }
    }
}
