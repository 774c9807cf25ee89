/*
 * Reads menu rows from System_Menu through the base class, appending the caller's condition and
 * sorting by OrderID and then MenuID.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 菜单(System_Menu)
    /// </summary>
    public class SystemMenu : BusinessBase
    {
        public SystemMenu()
            : base("System_Menu", "ID", "MenuID")
        {
        }

        /// <summary>
        /// 查询菜单(条件以 " And ..." 开头)
        /// </summary>
        public DataTable query(string condition)
        {
            // Because of the Where 1=1, condition may be empty or must start with And.
            return GetTable("Select * From System_Menu Where 1=1 " + condition + " Order By OrderID,MenuID", null);
        }
    }
}
