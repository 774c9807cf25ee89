/*
 * Maintains role records in System_Roles. ID is the record number that update and delete use, and
 * RoleID is the role number assigned on insert. add and update build the same field parameters
 * through Fields, and all three writers turn the ReturnCode into -1 for a negative code or 100
 * otherwise. The two queries append SQL text supplied by the caller to a fixed WHERE clause.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 角色(System_Roles)：ID 为记录号，RoleID 为角色编号
    /// </summary>
    public class SystemRoles : BusinessBase
    {
        public SystemRoles()
            : base("System_Roles", "ID", "RoleID")
        {
        }

        /// <summary>
        /// 新增角色，角色编号取最大值加一；成功返回 100
        /// </summary>
        public int add(string roleName, string description, string status, string homePage, string departmentId, string orderId)
        {
            ParameterList p = Fields(roleName, description, status, homePage, departmentId, orderId);
            // The new RoleID is computed inside the insert itself as Max(RoleID)+1, and IsNull
            // makes the first role 1 when the table is empty.
            ReturnCode rc = DataSource.Execute(@"Insert Into System_Roles(RoleID,RoleName,Description,Status,HomePage,DepartmentID,OrderID,CreateDate)
Select IsNull(Max(RoleID),0)+1,@RoleName,@Description,@Status,@HomePage,@DepartmentID,@OrderID,GetDate() From System_Roles", p);
            // Any non-negative code, including zero rows affected, is reported as 100.
            return rc.Code < 0 ? -1 : 100;
        }

        /// <summary>
        /// 修改角色(按记录号)；成功返回 100
        /// </summary>
        public int update(string roleName, string description, string status, string homePage, string departmentId, string orderId, long id)
        {
            ParameterList p = Fields(roleName, description, status, homePage, departmentId, orderId);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            ReturnCode rc = DataSource.Execute(@"Update System_Roles Set RoleName=@RoleName,Description=@Description,Status=@Status,HomePage=@HomePage,
DepartmentID=@DepartmentID,OrderID=@OrderID Where ID=@ID", p);
            return rc.Code < 0 ? -1 : 100;
        }

        /// <summary>
        /// 删除角色(按记录号)；成功返回 100
        /// </summary>
        public int delete(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            ReturnCode rc = DataSource.Execute("Delete From System_Roles Where ID=@ID", p);
            return rc.Code < 0 ? -1 : 100;
        }

        /// <summary>
        /// 部门的角色；condition 为附加条件(如 " OR A.DepartmentID IN(...)" 含下级部门)，部门为空时为全部角色
        /// </summary>
        public DataTable query(string condition, string departmentId)
        {
            ParameterList p = new ParameterList();
            // 1=1 gives condition something to attach to, so condition must begin with And or Or.
            // With a department id, the department match replaces the fixed clause.
            string where = " Where 1=1";
            if (!string.IsNullOrEmpty(departmentId))
            {
                p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
                where = " Where A.DepartmentID=@DepartmentID";
            }
            // condition is inserted as raw SQL between the department filter and Order By, and it
            // may refer to the aliases A (role) and B (department).
            return GetTable(@"Select A.ID,A.RoleID,A.RoleName,A.Description,A.DepartmentID,B.DepartmentName,A.HomePage,A.OrderID,A.CreateDate
From System_Roles A Left Join System_Department B On B.DepartmentID=A.DepartmentID" + where + condition + " Order By A.OrderID,A.RoleID", p);
        }

        /// <summary>
        /// 角色列表，DepartmentRoleName 为"部门全称->角色名"
        /// </summary>
        public DataTable query2(string condition)
        {
            // No parameters are bound, so condition must carry any values as literal SQL text.
            // Ordering by AncestorName groups roles by department path.
            return GetTable(@"Select A.ID,A.RoleID,A.RoleName,A.DepartmentID,
Case When IsNull(B.AncestorName,'')='' Then '' Else B.AncestorName+'->' End+A.RoleName As DepartmentRoleName
From System_Roles A Left Join System_Department B On B.DepartmentID=A.DepartmentID Where 1=1 " + condition + " Order By B.AncestorName,A.OrderID,A.RoleID", null);
        }

        /// <summary>
        /// The text sizes here (100, 500, 50) are the parameter sizes. status, departmentId and
        /// orderId arrive as strings and are bound as numeric types.
        /// </summary>
        private static ParameterList Fields(string roleName, string description, string status, string homePage, string departmentId, string orderId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@RoleName", SqlDbType.VarChar, 100, roleName);
            p.addParameter("@Description", SqlDbType.VarChar, 500, description);
            p.addParameter("@Status", SqlDbType.SmallInt, 0, status);
            p.addParameter("@HomePage", SqlDbType.VarChar, 50, homePage);
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
            p.addParameter("@OrderID", SqlDbType.Int, 0, orderId);
            return p;
        }
    }
}
