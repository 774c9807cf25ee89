using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工的培训经历(hr_trainexperience)
    /// </summary>
    public partial class TrainExperience
    {
        /// <summary>
        /// 员工的全部培训经历
        /// </summary>
        public DataTable findByUserID(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return BusinessBase.GetTable("Select A.* From hr_trainexperience A Where A.UserID=@UserID Order By A.trainDate,A.ID", p);
        }
    }
}
