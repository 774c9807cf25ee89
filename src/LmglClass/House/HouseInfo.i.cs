using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.House
{
    public partial class HouseInfo
    {
        /// <summary>
        /// 墓位状态码的名称(参数 20050510，Remark 为状态码)
        /// </summary>
        public static string GetStatusName(string code)
        {
            return StatusParam(code, "ParamValueName");
        }

        /// <summary>
        /// 墓位状态码的颜色(参数 20050510 的 ParamValue)
        /// </summary>
        public static string GetRoomStatusColor(string code)
        {
            return StatusParam(code, "ParamValue");
        }

        private static string StatusParam(string code, string column)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Remark", SqlDbType.VarChar, 10, code ?? "");
            DataTable dt = BusinessBase.GetTable("Select top 1 ParamValue,ParamValueName From System_ParamValue Where ParamTypeID=20050510 And Remark=@Remark Order By ID", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][column]) : "";
        }

        /// <summary>
        /// 墓园(管理区)：PrecinctID 为自身的结点
        /// </summary>
        public DataTable GetManagePrecinct()
        {
            return BusinessBase.GetTable("Select ID,ResName From Crm_HouseInfo Where PrecinctID=ID Order By OrderID,ID", null);
        }

        /// <summary>
        /// 墓位可选的墓型与价格
        /// </summary>
        public DataTable GetRoomPattern(string houseId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, Sales.SalesData.Long(houseId));
            return BusinessBase.GetTable(@"Select a.RoomPatternID,b.RoomPatternName,convert(varchar(10),b.GraveNum)+'穴' as GraveNumName,a.TombPrice,b.Remark
From CRM_RoomPatternPrice a Inner Join CRM_RoomPattern b On b.ID=a.RoomPatternID Where a.HouseID=@HouseID Order By b.ID", p);
        }

        /// <summary>
        /// 洽谈的有效选购与预留的墓位(逗号分隔)
        /// </summary>
        public string GetHouseIdsByNId(int nId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@NegotiationID", SqlDbType.BigInt, 0, nId);
            DataTable dt = BusinessBase.GetTable("Select distinct HouseID From Lmgl_Charge_Choose Where NegotiationID=@NegotiationID And IsCanceled=0", p);
            string ids = "";
            foreach (DataRow r in dt.Rows)
                ids += (ids == "" ? "" : ",") + r["HouseID"];
            return ids;
        }
    }
}
