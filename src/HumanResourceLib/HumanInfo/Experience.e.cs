using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工的工作经历(hr_workexperience)
    /// </summary>
    public partial class Experience
    {
        /// <summary>
        /// 员工的全部工作经历
        /// </summary>
        public DataTable findByUserID(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return BusinessBase.GetTable("Select A.* From hr_workexperience A Where A.UserID=@UserID Order By A.workDate,A.ID", p);
        }
    }
}
