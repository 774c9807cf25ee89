/*
 * Carries the result of an operation as an integer code plus a text that is never null, because
 * both the constructor and the Summary setter turn null into an empty string. Message returns the
 * same text as Summary. A new instance has Code 0.
 */
using System;

namespace COSystemLib.Base
{
    /// <summary>
    /// 操作返回值：Code 小于 0 表示失败，Summary 为说明
    /// </summary>
    [Serializable]
    public class ReturnCode
    {
        private int code = 0;
        private string summary = string.Empty;

        public ReturnCode()
        {
        }

        public ReturnCode(int code, string summary)
        {
            this.code = code;
            this.summary = summary ?? string.Empty;
        }

        public int Code
        {
            get { return code; }
            set { code = value; }
        }

        public string Summary
        {
            get { return summary; }
            set { summary = value ?? string.Empty; }
        }

        /// <summary>
        /// 错误信息(同 Summary)
        /// </summary>
        public string Message
        {
            get { return summary; }
        }
    }
}
