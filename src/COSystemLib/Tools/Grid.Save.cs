/*
 * Stores per-menu column visibility: Save parses a key/value string into a Hashtable, requires a
 * positive MenuID, then runs one update per remaining key.
 */
using System.Collections;
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Tools
{
    /// <summary>
    /// 列表的列设置(System_GridColumn)：各菜单的列(ColumnEN 字段，ColumnCN 标题)与是否显示
    /// </summary>
    public partial class Grid
    {

        /// <summary>
        /// 保存显示的列：SaveString 中 MenuID 为菜单，其余各项为 ColumnEN 与是否显示(1/0)
        /// </summary>
        public ReturnCode Save(string SaveString)
        {
            Hashtable ht = PublicFunction.Str2HashTable(SaveString);
            long menuId = PublicFuction.CNullToInt64(ht["MenuID"]);
            // When MenuID is not positive nothing is written.
            if (menuId <= 0)
                return new ReturnCode(-1, "没有菜单编号");
            // Each column is its own statement; a ColumnEN that matches no row simply updates
            // nothing.
            foreach (DictionaryEntry de in ht)
            {
                if (de.Key.ToString() == "MenuID")
                    continue;
                ParameterList p = new ParameterList();
                p.addParameter("@MenuID", SqlDbType.BigInt, 0, menuId);
                p.addParameter("@ColumnEN", SqlDbType.VarChar, 50, de.Key.ToString());
                // Any value above 0 means shown, so 2 stores 1, while 0 or a negative value stores
                // 0.
                p.addParameter("@IsShow", SqlDbType.SmallInt, 0, PublicFuction.CNullToInt(de.Value) > 0 ? 1 : 0);
                BusinessBase.Exec("Update System_GridColumn Set IsShow=@IsShow Where MenuID=@MenuID And ColumnEN=@ColumnEN", p);
            }
            // Success is reported whatever the updates matched, since Exec results are not
            // checked.
            return new ReturnCode(1, "保存成功");
        }
    }
}
