/*
 * Wraps a message in a red, padded div for display in place of a report; the message is inserted
 * as given, without HTML encoding.
 */
namespace ReportManagerLib
{
    /// <summary>
    /// 报表
    /// </summary>
    public partial class Report
    {
        /// <summary>
        /// 报表出错时输出的提示
        /// </summary>
        public string ReportError(string message)
        {
            return "<div style=\"color:red;padding:20px;\">" + message + "</div>";
        }
    }
}
