/*
 * Reads the knowledge directories marked for display in department information.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 知识目录(Knowledge_Directory)：IsDepartmentInfo 为 1 的目录在部门信息中列出
    /// </summary>
    public class SystemDirectory : BusinessBase
    {
        public SystemDirectory()
            : base("Knowledge_Directory", "DirID", "DirID")
        {
        }

        /// <summary>
        /// 部门信息中列出的目录(DirID、DirName)
        /// </summary>
        public DataTable findDepartmentInfo()
        {
            // Only directories with IsDepartmentInfo 1, in OrderID and then DirID order.
            return GetTable("Select DirID,DirName From Knowledge_Directory Where IsDepartmentInfo=1 Order By OrderID,DirID", null);
        }
    }
}
