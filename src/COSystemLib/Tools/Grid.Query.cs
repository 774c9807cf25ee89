/*
 * Reads a menu's grid column settings from System_GridColumn, passing the menu id as a BigInt
 * parameter and returning rows in OrderID, then ID, order.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Tools
{
    /// <summary>
    /// 列表的列设置(System_GridColumn)
    /// </summary>
    public partial class Grid
    {
        /// <summary>
        /// 菜单的列表各列(ColumnEN 字段, ColumnCN 标题, IsShow 是否显示)
        /// </summary>
        public DataTable Query(long menuId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@MenuID", SqlDbType.BigInt, 0, menuId);
            return BusinessBase.GetTable("Select ColumnEN,ColumnCN,IsShow From System_GridColumn Where MenuID=@MenuID Order By OrderID,ID", p);
        }
    }
}
