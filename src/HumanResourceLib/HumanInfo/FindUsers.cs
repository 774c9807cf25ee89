using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工档案代码：部门缩写加顺序号
    /// </summary>
    public partial class FindUsers
    {

    }
}
