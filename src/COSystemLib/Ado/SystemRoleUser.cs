using System.Data;
using System.Text;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 角色的用户(System_RoleUser)；用户可管理的角色(System_UserPowerRole)
    /// </summary>
    public class SystemRoleUser : BusinessBase
    {
        public SystemRoleUser()
            : base("System_RoleUser", "ID", "ID")
        {
        }

        /// <summary>
        /// 读取角色的用户(UserID, UserName)
        /// </summary>
        public ReturnCode findByRole(string roleId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@RoleID", SqlDbType.BigInt, 0, roleId);
            return Fill(@"Select A.UserID,B.UserName From System_RoleUser A Inner Join System_Users B On A.UserID=B.UserID
Where A.RoleID=@RoleID Order By B.OrderID,B.UserID", p);
        }

        /// <summary>
        /// 用户所属的角色(RoleID, RoleName, DepartmentRoleName 为 部门全称->角色名)
        /// </summary>
        public DataTable queryRole2(string userId)
        {
            return GetTable(@"Select R.RoleID,R.RoleName,Case When IsNull(D.AncestorName,'')='' Then '' Else D.AncestorName+'->' End+R.RoleName As DepartmentRoleName
From System_RoleUser U Inner Join System_Roles R On U.RoleID=R.RoleID Left Join System_Department D On R.DepartmentID=D.DepartmentID
Where U.UserID=@UserID Order By R.OrderID,R.RoleID", UserParam(userId));
        }

        /// <summary>
        /// 以逗号分隔的角色编号替换用户所属的角色，成功时 Code 为 1
        /// </summary>
        public ReturnCode addPowerRole(long userId, string roleIds)
        {
            return Replace("System_RoleUser", userId, roleIds);
        }

        /// <summary>
        /// 用户可管理的角色(RoleID, RoleName)
        /// </summary>
        public DataTable Query(long userId)
        {
            return GetTable(@"Select R.RoleID,R.RoleName From System_UserPowerRole U Inner Join System_Roles R On U.RoleID=R.RoleID
Where U.UserID=@UserID Order By R.OrderID,R.RoleID", UserParam(userId));
        }

        /// <summary>
        /// 以逗号分隔的角色编号替换用户可管理的角色
        /// </summary>
        public void Add(long userId, string roleIds)
        {
            ReturnCode rc = Replace("System_UserPowerRole", userId, roleIds);
            if (rc.Code < 0)
                throw new System.Exception(rc.Summary);
        }

        private static ReturnCode Replace(string table, long userId, string roleIds)
        {
            ParameterList p = UserParam(userId);
            StringBuilder sql = new StringBuilder("Delete From " + table + " Where UserID=@UserID\n");
            int i = 0;
            foreach (long id in SystemUsers.IdList(roleIds))
            {
                p.addParameter("@RoleID" + i, SqlDbType.BigInt, 0, id);
                sql.Append("Insert Into " + table + "(RoleID,UserID) Values (@RoleID" + i + ",@UserID)\n");
                i++;
            }
            return DataSource.Execute(sql.ToString(), p);
        }

        private static ParameterList UserParam(object userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            return p;
        }
    }
}
