/*
 * Sets up BlackList over the base class with HR_BlackList and ID.
 */
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    public partial class BlackList : BusinessBase
    {
        public BlackList()
            : base("HR_BlackList", "ID", "ID")
        {
        }
    }
}
