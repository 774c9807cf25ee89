/*
 * Reads a user's education rows from hr_education, with level and degree display names and the
 * name of the person who registered each row.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 教育经历(hr_education)：员工档案中按行保存的记录，保存时由 _do.aspx 整体删除后重写
    /// </summary>
    public class Education : BusinessBase
    {
        public Education()
            : base("hr_education", "ID", "ID")
        {
        }

        /// <summary>
        /// 员工的全部记录，按录入顺序
        /// </summary>
        public DataTable findByUserID(string userId)
        {
            ParameterList p = new ParameterList();
            // userId is passed as given, without the CNullToInt64 conversion used elsewhere.
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // Left joins keep rows whose level, degree or registering user has no match; the name
            // is then NULL. Ordering by ID gives the order in which rows were stored.
            return GetTable(@"Select A.*,L.ParamValueName As LevelName,D.ParamValueName As degreeName,R.UserName As RegisterPersonName From hr_education A
Left Join System_ParamValue L On L.ParamTypeID=5 And L.ParamValue=A.changeLevel
Left Join System_ParamValue D On D.ParamTypeID=10400535 And D.ParamValue=A.degree
Left Join System_Users R On R.UserID=A.RegisterPerson Where A.UserId=@UserID Order By A.ID", p);
        }
    }
}
