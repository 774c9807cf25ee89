using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工的教育经历(hr_education)
    /// </summary>
    public partial class Education
    {
        /// <summary>
        /// 员工的全部教育经历
        /// </summary>
        public DataTable findByUserID(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return BusinessBase.GetTable("Select A.*,L.ParamValueName As LevelName From hr_education A Left Join System_ParamValue L On L.ParamTypeID=5 And L.ParamValueID=A.changeLevel Where A.UserID=@UserID Order By A.graduateDate,A.ID", p);
        }
    }
}
