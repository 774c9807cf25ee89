using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 部门(System_Department)
    /// </summary>
    public class SystemDepartment : BusinessBase
    {
        public SystemDepartment()
            : base("System_Department", "ID", "DepartmentID")
        {
        }

        /// <summary>
        /// 部门编号对应的部门(DepartmentID, DepartmentName, AncestorName)
        /// </summary>
        public DataTable findDepName(string departmentId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
            return GetTable("Select DepartmentID,DepartmentName,AncestorName From System_Department Where DepartmentID=@DepartmentID", p);
        }

        /// <summary>
        /// 名称或全称含 value 的在用部门(别名 A，condition 为附加条件)
        /// </summary>
        public DataTable queryDepartmentLike(string value, string condition)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Value", SqlDbType.VarChar, 100, "%" + (value ?? string.Empty) + "%");
            return GetTable(@"Select A.DepartmentID,A.DepartmentName,A.AncestorName From System_Department A
Where A.Status=1 And (A.DepartmentName Like @Value Or A.AncestorName Like @Value) " + condition + " Order By A.AncestorName", p);
        }
    }
}
