/*
 * Reads the consumables category tree as a flat list; callers rebuild the hierarchy from FatherID.
 */
using System.Data;
using COSystemLib.Base;

namespace AssetLib.Consumables
{
    /// <summary>
    /// 易耗品分类(Asset_ConsumablesClass)：FatherID 为 0 的是顶级分类
    /// </summary>
    public class Class : BusinessBase
    {
        public Class()
            : base("Asset_ConsumablesClass", "ID", "ID")
        {
        }

        /// <summary>
        /// 全部分类(ID、FatherID、Name)，按 OrderID
        /// </summary>
        public DataTable queryAll()
        {
            // Ordering by ID after OrderID keeps categories with equal OrderID in a stable order.
            return GetTable("Select ID,FatherID,Name From Asset_ConsumablesClass Order By OrderID,ID", null);
        }
    }
}
