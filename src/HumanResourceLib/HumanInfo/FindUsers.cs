using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    public partial class FindUsers
    {
    }
}
