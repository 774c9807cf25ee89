using System.Data;
using COSystemLib.Base;

namespace ServiceLib
{
    /// <summary>
    /// 服务等级(Service_Level)
    /// </summary>
    public partial class ServiceLevel
    {
        /// <summary>
        /// 服务等级(条件以 " And " 开头，A 为等级表)
        /// </summary>
        public DataTable query(string where)
        {
            return BusinessBase.GetTable("Select A.* From Service_Level A Where 1=1 " + where + " Order By A.LevelID", null);
        }
    }
}
