/*
 * Builds the payment page data from TombBuyGetOne's fields, then adds QuitChargeSum. That value is
 * the ChargeSum of the contract's non-cancelled grave return with PaidStatus 2.
 */
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    public partial class TombBuy
    {
        /// <summary>
        /// 收款页的合同信息：合同字段，另有待结算退墓的应退金额 QuitChargeSum
        /// </summary>
        public Hashtable GetSalesInfo(string id)
        {
            Hashtable ht = TombBuyGetOne(id);
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(id));
            DataTable dt = BusinessBase.GetTable("Select ChargeSum From Lmgl_Charge_QuitTomb Where TombBuyID=@ID And IsCanceled=0 And PaidStatus=2", p);
            // Only the first row is used. When no such return exists the key is still set, to an
            // empty string.
            ht["QuitChargeSum"] = dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][0]) : "";
            return ht;
        }
    }
}
