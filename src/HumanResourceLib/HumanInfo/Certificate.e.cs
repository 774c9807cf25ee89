using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工的资格证书(HR_Certificate)
    /// </summary>
    public partial class Certificate
    {
        /// <summary>
        /// 员工的全部资格证书
        /// </summary>
        public DataTable findByUserID(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return BusinessBase.GetTable("Select A.*,T.ParamValueName As CertificateTypeName,N.ParamValueName As CertificateNameName,L.ParamValueName As CertificateLevelName From HR_Certificate A Left Join System_ParamValue T On T.ParamTypeID=10405010 And T.ParamValueID=A.CertificateType Left Join System_ParamValue N On N.ParamTypeID=10400537 And N.ParamValueID=A.CertificateName Left Join System_ParamValue L On L.ParamTypeID=10400538 And L.ParamValueID=A.CertificateLevel Where A.UserID=@UserID Order By A.TransferDate,A.ID", p);
        }
    }
}
