/*
 * Converts DataRow and DataTable contents into JavaScript object text, builds the status literal
 * pages return from a ReturnCode, parses the client's key/value string, writes script blocks to
 * the current response, HTML-encodes text, implements JavaScript-style escape and unescape, and
 * sorts tables. Every Data2Json overload goes through RowJson, which uses Value2Str to turn each
 * cell into text and JsonStr to quote it, so every value comes out as a string. The script helpers
 * need an active HttpContext.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;

namespace COSystemLib.Base
{
    /// <summary>
    /// 公共函数：JSON、脚本输出、escape/unescape
    /// </summary>
    public partial class PublicFunction
    {
        /// <summary>
        /// 条件串中的分隔符
        /// </summary>
        public const char ars = '┃';

        #region JSON
        /// <summary>
        /// 单行：({"列":"值",...})
        /// </summary>
        public static string Data2Json(DataRow dr)
        {
            // The parentheses make the object literal an expression, so the text can be evaluated
            // directly as JavaScript.
            return "(" + RowJson(dr) + ")";
        }

        /// <summary>
        /// 多行：[{...},{...}]
        /// </summary>
        public static string Data2Json(DataRow[] rows)
        {
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < rows.Length; i++)
            {
                if (i > 0)
                    sb.Append(",");
                sb.Append(RowJson(rows[i]));
            }
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// 表：[{...},{...}]
        /// </summary>
        public static string Data2Json(DataTable dt)
        {
            // A null table becomes a zero-length array, so the result is "[]" instead of an
            // exception.
            DataRow[] rows = new DataRow[dt == null ? 0 : dt.Rows.Count];
            if (dt != null)
                dt.Rows.CopyTo(rows, 0);
            return Data2Json(rows);
        }

        private static string RowJson(DataRow dr)
        {
            StringBuilder sb = new StringBuilder("{");
            DataColumnCollection cols = dr.Table.Columns;
            for (int i = 0; i < cols.Count; i++)
            {
                if (i > 0)
                    sb.Append(",");
                // Keys and values are both quoted, so a numeric cell 5 is written as "5" and a
                // DBNull cell as "".
                sb.Append("\"").Append(JsonStr(cols[i].ColumnName)).Append("\":\"").Append(JsonStr(Value2Str(dr[i]))).Append("\"");
            }
            sb.Append("}");
            return sb.ToString();
        }

        private static string Value2Str(object v)
        {
            // Null and DBNull both become an empty string. Dates use a fixed pattern and the
            // invariant culture, so the text does not depend on the server's culture settings.
            if (v == null || v is DBNull)
                return string.Empty;
            if (v is DateTime)
                return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (v is bool)
                return (bool)v ? "1" : "0";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        private static string JsonStr(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '<': sb.Append("\\u003c"); break;
                    case '\u2028': sb.Append("\\u2028"); break;
                    case '\u2029': sb.Append("\\u2029"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// ({Code:n,Summary:"...",Message:"..."})
        /// </summary>
        public static string Code2Json(ReturnCode rc)
        {
            // Summary is never null because the ReturnCode setter replaces null with an empty
            // string, so JsonStr can take it directly. A null argument gives Code 0.
            if (rc == null)
                rc = new ReturnCode();
            string s = JsonStr(rc.Summary);
            // The keys are unquoted, so the result is a JavaScript literal rather than strict
            // JSON. Message repeats Summary: Code -1 with Summary "x" gives
            // ({Code:-1,Summary:"x",Message:"x"}).
            return "({Code:" + rc.Code.ToString(CultureInfo.InvariantCulture) + ",Summary:\"" + s + "\",Message:\"" + s + "\"})";
        }

        /// <summary>
        /// 由结果串生成：数字串为 Code，其他文本为 Summary(Code 为 -1)，空串为成功(Code 为 1)
        /// </summary>
        public static string Code2Json(string result)
        {
            ReturnCode rc = new ReturnCode();
            result = result ?? string.Empty;
            int code;
            // Null or empty means success (Code 1). Text that parses as an integer after trimming,
            // such as " 7 ", becomes the Code with an empty Summary. Anything else keeps its
            // untrimmed text as Summary and gets Code -1.
            if (result.Length == 0)
                rc.Code = 1;
            else if (int.TryParse(result.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                rc.Code = code;
            else
            {
                rc.Code = -1;
                rc.Summary = result;
            }
            return Code2Json(rc);
        }

        /// <summary>
        /// 客户端串 "键∝值§键∝值§" 转为 Hashtable
        /// </summary>
        public static Hashtable Str2HashTable(string str)
        {
            Hashtable ht = new Hashtable();
            if (string.IsNullOrEmpty(str))
                return ht;
            // For example, "a∝1§b∝2§" gives a=1 and b=2. The trailing separator yields an empty
            // item, which is skipped.
            foreach (string item in str.Split('§'))
            {
                if (item.Length == 0)
                    continue;
                int i = item.IndexOf('∝');
                if (i < 0)
                    continue;
                string key = item.Substring(0, i).Trim();
                // The split happens only at the first ∝, so a value may itself contain ∝. Keys are
                // trimmed but values are not, a repeated key keeps its last value, and an empty
                // key is ignored.
                if (key.Length > 0)
                    ht[key] = item.Substring(i + 1);
            }
            return ht;
        }
        #endregion

        #region 脚本与 HTML
        /// <summary>
        /// 输出脚本块
        /// </summary>
        public static void StrToScript(string js)
        {
            // The script text is written unchanged straight into the current response, so this
            // needs an active request.
            HttpContext.Current.Response.Write("<script language=\"javascript\">" + js + "</script>");
        }

        /// <summary>
        /// 客户端跳转
        /// </summary>
        public static void UrlGoTo(string url)
        {
            // The URL goes through PublicFuction.JsStr before it is placed inside the
            // single-quoted string.
            StrToScript("window.location.href='" + PublicFuction.JsStr(url) + "';");
        }

        /// <summary>
        /// 文本转 HTML：&amp; &lt; &gt; 转义，换行为 &lt;br&gt;
        /// </summary>
        public static string Str2Html(string str)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            // & is replaced first so that the & of the entities added afterwards is not escaped
            // again. \r\n is replaced before a lone \n or \r, so a Windows line break gives one
            // <br>, not two.
            return str.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                .Replace("\r\n", "<br>").Replace("\n", "<br>").Replace("\r", "<br>");
        }
        #endregion

        #region escape / unescape (JavaScript 规则)
        /// <summary>
        /// Follows JavaScript escape. Letters, digits and @*_+-./ pass through, other chars below
        /// 256 become %XX, and the rest become %uXXXX, all in upper-case hex. A space gives %20 and
        /// U+4E2D gives %u4E2D. Null gives an empty string.
        /// </summary>
        public static string escape(string str)
        {
            if (str == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder(str.Length * 2);
            foreach (char c in str)
            {
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || "@*_+-./".IndexOf(c) >= 0)
                    sb.Append(c);
                else if (c < 256)
                    sb.Append('%').Append(((int)c).ToString("X2"));
                else
                    sb.Append("%u").Append(((int)c).ToString("X4"));
            }
            return sb.ToString();
        }

        public static string unescape(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str ?? string.Empty;
            StringBuilder sb = new StringBuilder(str.Length);
            int i = 0;
            while (i < str.Length)
            {
                char c = str[i];
                if (c == '%')
                {
                    int v;
                    // The %u form needs six characters and four hex digits. If it fails, the
                    // two-digit form is tried. If that fails too, the % is copied literally, so
                    // "%zz" stays "%zz".
                    if (i + 6 <= str.Length && str[i + 1] == 'u' && int.TryParse(str.Substring(i + 2, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v))
                    {
                        sb.Append((char)v);
                        i += 6;
                        continue;
                    }
                    if (i + 3 <= str.Length && int.TryParse(str.Substring(i + 1, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v))
                    {
                        sb.Append((char)v);
                        i += 3;
                        continue;
                    }
                }
                sb.Append(c);
                i++;
            }
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// 表排序，dir 为 Asc 或 Desc
        /// </summary>
        public static DataTable TableSort(DataTable dt, string column, string dir)
        {
            DataView dv = dt.DefaultView;
            dv.Sort = "[" + column + "] " + (string.Equals(dir, "Desc", StringComparison.OrdinalIgnoreCase) ? "Desc" : "Asc");
            // Setting Sort changes the DefaultView of the table passed in, and that setting stays
            // after the call. ToTable returns a new sorted copy. Any dir other than Desc, in any
            // letter case, sorts ascending, and the brackets let column names contain spaces.
            return dv.ToTable();
        }
    }
}
