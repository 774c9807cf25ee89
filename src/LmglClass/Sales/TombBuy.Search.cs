/*
 * Lets callers pass an EnumsUtil.OperateType; its integer value becomes TombBuySearch's export
 * flag.
 */
using System.Data;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    public partial class TombBuy
    {
        public DataTable TombBuySearch(string condition, EnumsUtil.OperateType type)
        {
            return TombBuySearch(condition, (int)type);
        }
    }
}
