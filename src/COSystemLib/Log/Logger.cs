/*
 * Thin wrapper over one shared log4net logger named COSystemLib: messages go out at Info,
 * exceptions at Error with the exception attached.
 */
using System;
using log4net;

namespace COSystemLib.Log
{
    /// <summary>
    /// 日志(log4net)
    /// </summary>
    public class Logger
    {
        private static readonly ILog log = LogManager.GetLogger("COSystemLib");

        public void LogMessage(string message)
        {
            log.Info(message);
        }

        public void LogException(string message, Exception ex)
        {
            log.Error(message, ex);
        }

        public void LogException(Exception ex)
        {
            log.Error(ex.Message, ex);
        }
    }
}
