using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Tools
{
    /// <summary>
    /// 列表页可选的列(System_GridColumn，按菜单)
    /// </summary>
    public partial class Grid
    {
        public DataTable Query(long menuId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@MenuID", SqlDbType.BigInt, 0, menuId);
            return BusinessBase.GetTable("Select * From System_GridColumn Where MenuID=@MenuID Order By OrderID,ID", p);
        }
    }
}
