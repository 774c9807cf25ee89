/*
 * Records the start time and a start message, then runs a trivial query to test the database
 * connection. A failed query only adds a log entry with its summary.
 */
using System;
using System.Data;
using COSystemLib.Base;
using COSystemLib.Log;

namespace COSystemLib.Business
{
    /// <summary>
    /// 系统运行环境：应用启动时调用
    /// </summary>
    public class Runtime
    {
        /// <summary>
        /// DateTime.MinValue means start has not run yet.
        /// </summary>
        private static DateTime startTime = DateTime.MinValue;

        /// <summary>
        /// 启动时间
        /// </summary>
        public static DateTime StartTime
        {
            get { return startTime; }
        }

        /// <summary>
        /// 记录启动并检查数据库连接(失败只记日志，不阻止启动)
        /// </summary>
        public static void start()
        {
            startTime = DateTime.Now;
            Logger logger = new Logger();
            logger.LogMessage("系统启动");
            DataTable dt = new DataTable();
            ReturnCode rc = DataSource.Query("Select GetDate() As Now", null, dt);
            if (rc.Code < 0)
                logger.LogMessage("数据库连接失败：" + rc.Summary);
        }
    }
}
