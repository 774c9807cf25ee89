/*
 * Lists the departments in use (Status 1) as ID and name, sorted by OrderID and then ID, for
 * picking an owning organization.
 */
using System.Data;

namespace COSystemLib.Ado
{
    public partial class SystemDepartment
    {
        /// <summary>
        /// 可选的所属机构：在用的部门(ID, DepartmentName)
        /// </summary>
        public DataTable queryOrganization()
        {
            return GetTable("Select ID,DepartmentName From System_Department Where Status=1 Order By OrderID,ID", null);
        }
    }
}
