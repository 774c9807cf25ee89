/*
 * Reads the newest documents of one department within one knowledge directory.
 */
using System.Data;
using COSystemLib.Base;

namespace KnowledgeManagerLib
{
    /// <summary>
    /// 知识文档(Knowledge_Document)：DirID 为所在目录，DepartmentID 为所属部门
    /// </summary>
    public class KnowledgeDocument : BusinessBase
    {
        public KnowledgeDocument()
            : base("Knowledge_Document", "ID", "ID")
        {
        }

        /// <summary>
        /// 目录中某部门最新的 top 篇文档(ID、Title、CreateDate)
        /// </summary>
        public DataTable findDirTopKlowledge(string dirId, string departmentId, string userId, string top)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@DirID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(dirId));
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(departmentId));
            // top is turned into an int and raised to at least 1, so "5" gives Top 5 and "0" or
            // "-3" gives Top 1. Ties on CreateDate fall back to the higher ID.
            return GetTable("Select Top " + System.Math.Max(1, PublicFuction.CStrToInt(top)) + @" ID,Title,CreateDate From Knowledge_Document
Where DirID=@DirID And DepartmentID=@DepartmentID Order By CreateDate Desc,ID Desc", p);
        }
    }
}
