using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工的家庭成员(hr_familyInfo)
    /// </summary>
    public partial class FamilyInfo
    {
        /// <summary>
        /// 员工的全部家庭成员
        /// </summary>
        public DataTable findByUserID(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return BusinessBase.GetTable("Select A.* From hr_familyInfo A Where A.UserID=@UserID Order By A.ID,A.ID", p);
        }
    }
}
