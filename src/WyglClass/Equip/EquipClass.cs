/*
 * Data access for equipment classes, with BusinessBase set to the table and ID key, and a read of
 * every class for building the tree.
 */
using System.Data;
using COSystemLib.Base;

namespace WyglClass.Equip
{
    /// <summary>
    /// 设备分类(Wygl_Equip_Class)：ParentID 为 0 的是顶级分类，AncestorID 为上级编号链("|1|3|"，顶级为 "|")
    /// </summary>
    public class EquipClass : BusinessBase
    {
        public EquipClass()
            : base("Wygl_Equip_Class", "ID", "ID")
        {
        }

        /// <summary>
        /// 全部分类(ID、ParentID、OrderID、Name、Remark)，按 OrderID
        /// </summary>
        public DataTable queryAll()
        {
            // Ties in OrderID fall back to ID, giving Tree a stable row order.
            return GetTable("Select ID,ParentID,OrderID,Name,Remark From Wygl_Equip_Class Order By OrderID,ID", null);
        }
    }
}
