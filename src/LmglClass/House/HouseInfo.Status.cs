/*
 * Turns room status codes into display names and colours by looking up the parameter row whose
 * Remark equals the code. For special roles it first collapses every code to for-sale or sold. It
 * also lists the rooms a negotiation has chosen or reserved.
 */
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

        /// <summary>
        /// 特殊角色所见的墓位状态名：只分可售与已售(不是可售的都作已售)
        /// </summary>
        public static string GetSpecialStatusName(string code)
        {
            return GetStatusName(SpecialCode(code));
        }

        /// <summary>
        /// 特殊角色所见的墓位状态颜色
        /// </summary>
        public static string GetRoomSpecialColor(string code)
        {
            return GetRoomStatusColor(SpecialCode(code));
        }

        private static string SpecialCode(string code)
        {
            // Only TombBuy.ForSaleStatus passes unchanged; every other code, null included,
            // becomes TombBuy.SoldStatus.
            return code == Sales.TombBuy.ForSaleStatus ? code : Sales.TombBuy.SoldStatus;
        }

        private static string StatusParam(string code, string column)
        {
            ParameterList p = new ParameterList();
            // A null code is bound as "". When several rows share a Remark the lowest ID wins, and
            // no match gives "". Every call runs its own query.
            p.addParameter("@Remark", SqlDbType.VarChar, 10, code ?? "");
            DataTable dt = BusinessBase.GetTable("Select top 1 ParamValue,ParamValueName From System_ParamValue Where ParamTypeID=20050510 And Remark=@Remark Order By ID", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][column]) : "";
        }

        /// <summary>
        /// 洽谈的有效选购与预留的墓位(逗号分隔)
        /// </summary>
        public string GetHouseIdsByNId(int nId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@NegotiationID", SqlDbType.BigInt, 0, nId);
            // Cancelled rows are skipped and repeats removed, and no rows give "".
            DataTable dt = BusinessBase.GetTable("Select distinct HouseID From Lmgl_Charge_Choose Where NegotiationID=@NegotiationID And IsCanceled=0", p);
            string ids = "";
            foreach (DataRow r in dt.Rows)
                ids += (ids == "" ? "" : ",") + r["HouseID"];
            return ids;
        }
    }
}
