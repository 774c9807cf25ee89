using System.Data;
using COSystemLib.Base;

namespace ReportManagerLib
{
    /// <summary>
    /// 报表定义(System_ReportDefinition)：每个菜单下可打印的报表
    /// </summary>
    public partial class Report
    {
        /// <summary>
        /// 菜单下的报表定义
        /// </summary>
        public DataTable findDefinitionList(string menuId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@MenuID", SqlDbType.VarChar, 0, menuId);
            return BusinessBase.GetTable("Select * From System_ReportDefinition Where MenuID=@MenuID Order By ID", p);
        }
    }
}
