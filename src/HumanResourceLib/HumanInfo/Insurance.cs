/*
 * Maps the HR_Insurance table to BusinessBase, keyed by ID.
 */
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    public partial class Insurance : BusinessBase
    {
        public Insurance()
            : base("HR_Insurance", "ID", "ID")
        {
        }
    }
}
