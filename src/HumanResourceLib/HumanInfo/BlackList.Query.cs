using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 黑名单(HR_BlackList)
    /// </summary>
    public partial class BlackList
    {
        /// <summary>
        /// 黑名单人员(条件以 " and " 开头，A 为黑名单表)
        /// </summary>
        public DataTable Query(string where)
        {
            return BusinessBase.GetTable("Select A.* From HR_BlackList A Where 1=1 " + where + " Order By A.ID", null);
        }
    }
}
