/*
 * Handles art-grave contracts (SaleMode 1). ChangeArtInfo reprices a contract with ArtPrice, and
 * ContinueEarnest adds a further deposit. Each first runs a Select to confirm the contract is in
 * the required state, and returns 0 without writing when it is not.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    public partial class TombBuy
    {
        /// <summary>
        /// 艺术墓(SaleMode 1)的变更：墓价 = 基价 × 销售面积 + 材料费，合同金额随墓价的差额增减。返回 1 成功、0 不能变更
        /// </summary>
        public int ChangeArtInfo(long tombBuyID, decimal basePrice, decimal saleArea, decimal tombMaterial)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, tombBuyID);
            // The new price is computed before the check so that one parameter list serves both
            // statements.
            p.addParameter("@TombPrice", SqlDbType.Decimal, 0, ArtPrice(basePrice, saleArea, tombMaterial));
            if (BusinessBase.GetTable("Select ID From Lmgl_Charge_TombBuy Where ID=@ID And SaleMode=1 And IsCanceled=0", p).Rows.Count == 0)
                return 0;
            // TombPrice on the right side is still the old price, so the contract amount moves by
            // the difference. Price 10000 raised to 12000 with ActualChargeSum 15000 gives 17000.
            BusinessBase.Exec("Update Lmgl_Charge_TombBuy Set ActualChargeSum=ActualChargeSum+@TombPrice-TombPrice,TombPrice=@TombPrice Where ID=@ID", p);
            return 1;
        }

        /// <summary>
        /// 艺术墓的墓价
        /// </summary>
        public static decimal ArtPrice(decimal basePrice, decimal saleArea, decimal tombMaterial)
        {
            // Example: 800 × 2.5 + 1000.005 = 3000.005, which rounds half away from zero to
            // 3000.01.
            return System.Math.Round(basePrice * saleArea + tombMaterial, 2, System.MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 定金续缴：未付清且定金已收(IsEarnestPaid 2)的艺术墓，定金加上续缴额，待收(IsEarnestPaid 1)；材料记入备注。返回 1 成功、0 不能续缴
        /// </summary>
        public int ContinueEarnest(long tombBuyID, string continueAmount, string tombMaterial)
        {
            decimal amount;
            // Text that is not a number, zero or a negative amount is refused before any database
            // call.
            if (!decimal.TryParse(continueAmount, out amount) || amount <= 0)
                return 0;
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, tombBuyID);
            p.addParameter("@Amount", SqlDbType.Decimal, 0, amount);
            p.addParameter("@Material", SqlDbType.VarChar, 200, tombMaterial ?? "");
            if (BusinessBase.GetTable("Select ID From Lmgl_Charge_TombBuy Where ID=@ID And SaleMode=1 And IsPaid=0 And IsEarnestPaid=2 And IsCanceled=0", p).Rows.Count == 0)
                return 0;
            // The material text is appended to the existing remark, with a null remark treated as
            // empty.
            BusinessBase.Exec("Update Lmgl_Charge_TombBuy Set EarnestSum=EarnestSum+@Amount,IsEarnestPaid=1,Remark=isnull(Remark,'')+@Material Where ID=@ID", p);
            return 1;
        }
    }
}
