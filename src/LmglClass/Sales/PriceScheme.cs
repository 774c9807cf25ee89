/*
 * Reads one price scheme row by ID into a DataTable, and defines the two deposit names used in
 * sales.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace Obtelix.Sales
{
    /// <summary>
    /// 价格方案(Sales_PriceScheme)
    /// </summary>
    public class PriceScheme
    {
        public DataTable Get(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            DataTable dt = new DataTable();
            // Query fills dt; an unknown ID leaves it with columns but no rows.
            DataSource.Query("Select * From Sales_PriceScheme Where ID=@ID", p, dt);
            return dt;
        }
    }
}

namespace ObteLix.Sales.Sales
{
    /// <summary>
    /// 销售的定金名称
    /// </summary>
    public class Sale
    {
        /// <summary>
        /// These names are fixed at type load and cannot be reassigned.
        /// </summary>
        public static readonly string SystemSmallReserveName = "小定";
        public static readonly string SystemReserveName = "大定";
    }
}
