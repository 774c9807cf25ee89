using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工黑名单(HR_BlackList)
    /// </summary>
    public partial class BlackList
    {
        /// <summary>
        /// 黑名单(A)；where 以 " And " 开头
        /// </summary>
        public DataTable Query(string where)
        {
            return BusinessBase.GetTable("Select A.* From HR_BlackList A Where 1=1 " + where + " Order By A.ID", null);
        }
    }
}
