/*
 * Tells whether a non-cancelled art-grave contract (SaleMode 1) exists on any grave linked to the
 * given block through CRM_BlockSaleInfo.
 */
using System.Data;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    public partial class TombBuy
    {
        /// <summary>
        /// 艺术区块中已有有效的艺术墓合同(SaleMode 1)
        /// </summary>
        public bool IsArtSaleOut(int artId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@BlockID", SqlDbType.BigInt, 0, artId);
            return BusinessBase.GetTable(@"Select 1 From Lmgl_Charge_TombBuy T Join CRM_BlockSaleInfo S On S.HouseID=T.HouseID
Where S.BlockID=@BlockID And T.SaleMode=1 And T.IsCanceled=0", p).Rows.Count > 0;
        }
    }
}
