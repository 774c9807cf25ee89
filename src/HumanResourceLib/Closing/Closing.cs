using COSystemLib.Base;

namespace HumanResourceLib.Closing
{
    public partial class Closing
    {
    }
}
