/*
 * Reads and updates System_Online, the table of logged-in users keyed by UserID, and exposes the
 * single-login switch read from a system parameter.
 */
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
        /// 同一帐号只允许一处登录(系统参数 901001/8 为 1)
        /// </summary>
        public static bool IsUserOneOnline
        {
            // Queries the database on every access through a new SystemParamValue; a missing
            // parameter gives an empty string, so the switch is off.
            get { return new SystemParamValue().getParamValue("901001", "8") == "1"; }
        }

        /// <summary>
        /// 用户的在线记录(IP、LoginDate)
        /// </summary>
        public DataTable IsUserOnline(long userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // An empty table means the user has no online record.
            return GetTable("Select UserID,IP,LoginDate,Status From System_Online Where UserID=@UserID", p);
        }

        /// <summary>
        /// 设置用户的在线状态(系统参数 18)
        /// </summary>
        public void updateStatus(string status, string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Status", SqlDbType.SmallInt, 0, status);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // Updates an existing row only; for a user with no online record no row is affected.
            Exec("Update System_Online Set Status=@Status Where UserID=@UserID", p);
        }
    }
}
