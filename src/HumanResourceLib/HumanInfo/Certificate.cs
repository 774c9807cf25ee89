/*
 * Binds Certificate to HR_Certificate through the base class and lists one employee's certificate
 * rows, adding type, name and level names plus the registering person's name.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 资格证书(HR_Certificate)：员工档案中按行保存的记录，保存时由 _do.aspx 整体删除后重写
    /// </summary>
    public partial class Certificate : BusinessBase
    {
        public Certificate()
            : base("HR_Certificate", "ID", "ID")
        {
        }

        /// <summary>
        /// 员工的全部记录，按录入顺序
        /// </summary>
        public DataTable findByUserID(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // The certificate name is matched against ParamValueID, while type and level are
            // matched against ParamValue. Ordering by ID gives entry order.
            return GetTable(@"Select A.*,T.ParamValueName As CertificateTypeName,N.ParamValueName As CertificateNameName,L.ParamValueName As CertificateLevelName,R.UserName As RegisterPersonName From HR_Certificate A
Left Join System_ParamValue T On T.ParamTypeID=10405010 And T.ParamValue=A.CertificateType
Left Join System_ParamValue N On N.ParamTypeID=10400537 And Convert(varchar(20),N.ParamValueID)=A.CertificateName
Left Join System_ParamValue L On L.ParamTypeID=10400538 And L.ParamValue=A.CertificateLevel
Left Join System_Users R On R.UserID=A.RegisterPerson Where A.UserId=@UserID Order By A.ID", p);
        }
    }
}
