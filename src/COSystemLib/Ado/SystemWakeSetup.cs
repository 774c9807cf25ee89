using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 提醒设置(System_WakeSetup)：提醒类型、接收的角色与提前时间
    /// </summary>
    public class SystemWakeSetup : BusinessBase
    {
        public SystemWakeSetup()
            : base("System_WakeSetup", "ID", "ID")
        {
        }

        /// <summary>
        /// 首页概况的计数(CountNum、GroupNum、Unit、Title、Name、Number)，行位固定
        /// </summary>
        public DataTable DeskOverviewProc(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            DataTable dt = new DataTable();
            DataSource.RunProc("System_DeskOverview", p, dt);
            return dt;
        }
    }
}
