using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 在线用户(System_Online)
    /// </summary>
    public class SystemOnline : BusinessBase
    {
        public SystemOnline()
            : base("System_Online", "UserID", "UserID")
        {
        }

        /// <summary>
        /// 设置用户的在线状态(系统参数 18)
        /// </summary>
        public void updateStatus(string status, string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Status", SqlDbType.SmallInt, 0, status);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            Exec("Update System_Online Set Status=@Status Where UserID=@UserID", p);
        }
    }
}
