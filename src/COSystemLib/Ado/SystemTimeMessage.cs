/*
 * Reads and updates timed reminders, always limited to rows whose ToUserID matches the @UserID
 * parameter supplied by UserParam. ReadWakeMessage() picks the earliest due reminder that has
 * neither popped up nor been read and flags it through SetWake, so repeated calls step through due
 * reminders one at a time. Reading a reminder, or calling SetWakeAll, sets both flags. Several
 * methods splice a caller's condition text in after the user filter.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 定时提醒(System_TimeMessage)：发给 ToUserID，到 WakeDateTime 时弹出一次(IsWake 置 1)，阅读后 IsRead 为 1；
    /// Location 为提醒对应的页面(相对网站根，或 javascript: 脚本)
    /// </summary>
    public class SystemTimeMessage : BusinessBase
    {
        public SystemTimeMessage()
            : base("System_TimeMessage", "ID", "ID")
        {
        }

        private static ParameterList Me(long id)
        {
            ParameterList p = UserParam();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return p;
        }

        /// <summary>
        /// 当前用户的提醒(A 为提醒，条件以 " And ..." 开头)，新的在前
        /// </summary>
        public DataTable findIMessage(string condition)
        {
            return GetTable("Select A.* From System_TimeMessage A Where A.ToUserID=@UserID " + condition + " Order By A.WakeDateTime Desc,A.ID Desc", UserParam());
        }

        /// <summary>
        /// 当前用户最早的 top 条提醒(条件同上)
        /// </summary>
        public DataTable findIMessage(string condition, int top)
        {
            // top is an int, so only a number is concatenated. The ordering here is ascending,
            // unlike the overload above.
            return GetTable("Select Top " + top + " A.* From System_TimeMessage A Where A.ToUserID=@UserID " + condition + " Order By A.WakeDateTime,A.ID", UserParam());
        }

        /// <summary>
        /// 删除当前用户的提醒(ids 为逗号分隔的编号)；返回 100
        /// </summary>
        public int delete(string ids)
        {
            // When IdString yields nothing, -1 is returned before any SQL runs.
            string list = IdString(ids);
            if (list.Length == 0)
                return -1;
            return DataSource.Execute("Delete From System_TimeMessage Where ToUserID=@UserID And ID In (" + list + ")", UserParam()).Code < 0 ? -1 : 100;
        }

        /// <summary>
        /// 删除当前用户满足条件(A 为提醒，以 And 开头)的提醒
        /// </summary>
        public ReturnCode DelWake(string condition)
        {
            // The subquery gives condition the alias A, while the outer delete stays limited to
            // the ids it selects.
            return Exec("Delete From System_TimeMessage Where ID In (Select A.ID From System_TimeMessage A Where A.ToUserID=@UserID " + condition + ")", UserParam());
        }

        /// <summary>
        /// 当前用户已到时间的未读提醒数
        /// </summary>
        public int getNoReadCount()
        {
            // Count(*) always yields one row, so reading Rows[0][0] always finds a value; only
            // reminders whose WakeDateTime has passed are counted.
            return PublicFuction.CNullToInt(GetTable("Select Count(*) From System_TimeMessage Where ToUserID=@UserID And IsRead=0 And WakeDateTime<=GetDate()", UserParam()).Rows[0][0]);
        }

        /// <summary>
        /// 当前用户的一条提醒
        /// </summary>
        public DataTable GetWakeMessage(string id)
        {
            return GetTable("Select * From System_TimeMessage Where ToUserID=@UserID And ID=@ID", Me(PublicFuction.CNullToInt64(id)));
        }

        /// <summary>
        /// 下一条要弹出的提醒(已到时间、未弹出、未读)，取出后即为已弹出
        /// </summary>
        public DataTable ReadWakeMessage()
        {
            // A found row is flagged at once, so the next call returns the following due reminder.
            // An empty table means none is due.
            DataTable dt = GetTable("Select Top 1 * From System_TimeMessage Where ToUserID=@UserID And IsWake=0 And IsRead=0 And WakeDateTime<=GetDate() Order By WakeDateTime,ID", UserParam());
            if (dt.Rows.Count > 0)
                SetWake(PublicFuction.CNullToInt64(dt.Rows[0]["ID"]));
            return dt;
        }

        /// <summary>
        /// 阅读了一条提醒
        /// </summary>
        public ReturnCode ReadWakeMessage(string id)
        {
            // Setting IsWake as well keeps a read reminder from popping up later.
            return Exec("Update System_TimeMessage Set IsRead=1,IsWake=1 Where ToUserID=@UserID And ID=@ID", Me(PublicFuction.CNullToInt64(id)));
        }

        /// <summary>
        /// 一条提醒已弹出
        /// </summary>
        public ReturnCode SetWake(long id)
        {
            return Exec("Update System_TimeMessage Set IsWake=1 Where ToUserID=@UserID And ID=@ID", Me(id));
        }

        /// <summary>
        /// 当前用户已到时间的提醒全部为已读
        /// </summary>
        public ReturnCode SetWakeAll()
        {
            return Exec("Update System_TimeMessage Set IsRead=1,IsWake=1 Where ToUserID=@UserID And IsRead=0 And WakeDateTime<=GetDate()", UserParam());
        }
    }
}
