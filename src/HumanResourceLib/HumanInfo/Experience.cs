/*
 * Reads a user's work-experience rows from hr_workexperience, with the registering user's name
 * added.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 工作经历(hr_workexperience)：员工档案中按行保存的记录，保存时由 _do.aspx 整体删除后重写
    /// </summary>
    public class Experience : BusinessBase
    {
        public Experience()
            : base("hr_workexperience", "ID", "ID")
        {
        }

        /// <summary>
        /// 员工的全部记录，按录入顺序
        /// </summary>
        public DataTable findByUserID(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // The left join keeps rows without a matching registering user, whose
            // RegisterPersonName is NULL. Rows come in ID order.
            return GetTable(@"Select A.*,R.UserName As RegisterPersonName From hr_workexperience A Left Join System_Users R On R.UserID=A.RegisterPerson Where A.UserId=@UserID Order By A.ID", p);
        }
    }
}
