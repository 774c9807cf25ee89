/*
 * Data access for contract categories on the shared BusinessBase, table Contract_Catalog keyed by
 * ID; queryAll returns the flat list, with ID breaking OrderID ties, and leaves tree building to
 * the caller.
 */
using System.Data;
using COSystemLib.Base;

namespace ContractManagerLib
{
    /// <summary>
    /// 合同分类(Contract_Catalog)：ParentID 为 0 的是顶级分类
    /// </summary>
    public class ContractCatalog : BusinessBase
    {
        public ContractCatalog()
            : base("Contract_Catalog", "ID", "ID")
        {
        }

        /// <summary>
        /// 全部分类(ID、ParentID、OrderID、Name、Remark)，按 OrderID
        /// </summary>
        public DataTable queryAll()
        {
            return GetTable("Select ID,ParentID,OrderID,Name,Remark From Contract_Catalog Order By OrderID,ID", null);
        }
    }
}
