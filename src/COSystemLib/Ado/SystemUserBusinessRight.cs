/*
 * Reads and replaces the posts a user may manage, taking post names from System_ParamValue rows of
 * parameter type 10400501.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 用户可管理的职位(System_UserBusinessRight)，职位名称为系统参数 10400501
    /// </summary>
    public class SystemUserBusinessRight : BusinessBase
    {
        public SystemUserBusinessRight()
            : base("System_UserBusinessRight", "ID", "ID")
        {
        }

        /// <summary>
        /// 用户的管理职位(BusinessID, BusinessName)
        /// </summary>
        public DataTable Query(long userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // ParamValue is compared as text, so BusinessID is converted to varchar. The left join
            // leaves BusinessName null when no matching parameter value exists.
            return GetTable(@"Select A.BusinessID,P.ParamValueName As BusinessName From System_UserBusinessRight A
Left Join System_ParamValue P On P.ParamTypeID=10400501 And P.ParamValue=Convert(varchar(20),A.BusinessID)
Where A.UserID=@UserID Order By A.ID", p);
        }

        /// <summary>
        /// 以逗号分隔的职位编号替换用户的管理职位
        /// </summary>
        public void Add(long userId, string businessIds)
        {
            ReturnCode rc = ReplaceUserIds("System_UserBusinessRight", "BusinessID", userId, businessIds);
            // Unlike the other replace calls, a negative code is raised as an exception carrying
            // its Summary.
            if (rc.Code < 0)
                throw new System.Exception(rc.Summary);
        }
    }
}
