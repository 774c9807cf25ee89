/*
 * Binds the Contract business object to HR_Contract with ID as key.
 */
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    public partial class Contract : BusinessBase
    {
        public Contract()
            : base("HR_Contract", "ID", "ID")
        {
        }
    }
}
