using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 部门(System_Department)：AncestorID 为上级路径(如 |0|1|)，AncestorName 为全称
    /// </summary>
    public class SystemDepartment : BusinessBase
    {
        public SystemDepartment()
            : base("System_Department", "ID", "DepartmentID")
        {
        }

        /// <summary>
        /// 按条件查询部门(条件以 " And ..." 开头，A 为部门表)
        /// </summary>
        public DataTable Query(string where)
        {
            return GetTable("Select A.* From System_Department A Where 1=1 " + where + " Order By A.AncestorID,A.OrderID,A.DepartmentID", null);
        }

        /// <summary>
        /// 部门的名称与全称
        /// </summary>
        public DataTable findDepName(string departmentId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
            return GetTable("Select DepartmentID,DepartmentName,AncestorName From System_Department Where DepartmentID=@DepartmentID", p);
        }

        /// <summary>
        /// 名称或全称含 value 的在用部门(已转义的 SQL 文本)，where 为附加条件
        /// </summary>
        public DataTable queryDepartmentLike(string value, string where)
        {
            return GetTable("Select A.DepartmentID,A.DepartmentName,A.AncestorName From System_Department A Where A.Status=1 And (A.DepartmentName Like '%"
                + value + "%' Or A.AncestorName Like '%" + value + "%') " + where + " Order By A.AncestorID,A.OrderID,A.DepartmentID", null);
        }
    }
}
