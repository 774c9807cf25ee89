using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace TombManagementLib
{
    public partial class TombArea
    {
        private DataTable datatable = new DataTable();

        /// <summary>
        /// findById 查得的结点(0 或 1 行)
        /// </summary>
        public DataTable Datatable
        {
            get { return datatable; }
        }

        /// <summary>
        /// 按编号查结点(Crm_HouseInfo)，结果在 Datatable
        /// </summary>
        public ReturnCode findById(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(id));
            datatable = new DataTable();
            return DataSource.Query("Select * From Crm_HouseInfo Where ID=@ID", p, datatable);
        }
    }
}
