using System.Data;
using System.Web;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 系统用户(System_Users)
    /// </summary>
    public class SystemUsers : BusinessBase
    {
        public SystemUsers()
            : base("System_Users", "UserID", "UserID")
        {
        }

        /// <summary>
        /// 当前登录用户的 ID(未登录为 0)
        /// </summary>
        public static long UserID
        {
            get
            {
                HttpContext context = HttpContext.Current;
                if (context == null || context.Session == null)
                    return 0;
                return PublicFuction.CNullToInt64(context.Session["UserID"]);
            }
        }

        /// <summary>
        /// 按帐号读取登录所需的用户信息(帐号不区分大小写)
        /// </summary>
        public DataTable Login(string account)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Account", SqlDbType.VarChar, 50, account ?? string.Empty);
            return GetTable(@"Select A.UserID,A.Account,A.UserName,A.Password,A.DepartmentID,A.CertificateName,A.UserStatus,
A.ChargePwdDate,A.ValidityDate,A.AgentID,A.ManageDepartmentsID,A.Underlings,A.SpecialFunction,A.Skin
From System_Users A Where Lower(A.Account)=Lower(@Account)", p);
        }

        /// <summary>
        /// 人员列表，where 以 " And " 开头，别名 A(人员)、D(所在部门)
        /// </summary>
        public DataTable Query(string where)
        {
            return GetTable(@"Select A.UserID,A.UserName,A.Account,A.Sex,A.PYName,A.UserStatus,A.DepartmentID,D.DepartmentName,D.AncestorName
From System_Users A Left Join System_Department D On A.DepartmentID=D.DepartmentID Where 1=1 " + where + "\nOrder By A.OrderID,A.UserID", null);
        }

        /// <summary>
        /// 可登录的用户(在职且有帐号)
        /// </summary>
        public DataTable findLoginUserAll()
        {
            return GetTable("Select A.UserID,A.UserName From System_Users A Where A.UserStatus=1 And IsNull(A.Account,'')<>'' Order By A.UserID", null);
        }
    }
}
